/*
 * Drives a depot's city button, its next-train notifier and its departure countdown. Assigning
 * Departator caches the depot, applies the colour sprites and subscribes to the departator's
 * events, which show and hide the notifier and the countdown. Update pins the widget over the
 * depot within the screen margins. FixedUpdate refreshes the reward text and the dispatch flag
 * that IconClicked checks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CityUI : MonoBehaviour
{
	public Button cityButton;
	public GameObject notifier;
	public Button notifierTarget;
	public Text notifierReward;
	public GameObject countdown;
	public Image countdownTarget;
	public Image countdownCounter;

	public List<Sprite> buttonSpritesRed;
	public List<Sprite> buttonSpritesNavy;
	public List<Sprite> buttonSpritesViolet;
	public List<Sprite> buttonSpritesTeal;
	public List<Sprite> buttonSpritesGrey;
	public List<Sprite> buttonSpritesYellow;
	public List<Sprite> buttonSpritesBlue;
	public List<Sprite> buttonSpritesOrange;

	public List<Sprite> notifierSprites;
	public List<Sprite> notifierSpritesCB;
	public List<Sprite> trainIconSprites;
	public List<Sprite> trainIconSpritesCB;

	private bool _dispatchEnabled;
	private Departator _departator;
	
	readonly Color _inactive = new Color(1, 1, 1, 0.5f);
	readonly Color _active = new Color(1, 1, 1, 1);
	
	public Departator Departator 
	{ 
		get { return _departator; }
		set
		{
			_departator = value;
			_depot = _departator.GetComponent<Depot>();
			UpdateColor();

			if (The.ZenMode) 
			{
				notifier.transform.FindChild("Background").gameObject.SetActive(false);
				notifierReward.gameObject.SetActive(false);
			}

			notifier.SetActive(false);
			countdown.SetActive(false);
			_departator.CountdownStarted += CountdownStarted;
			_departator.Departed += TrainDeparted;
			_departator.Scheduled += TrainSheduled;
			Update();
		}
	}
	
	void Start()
	{
		// Pulses the notifier for an unlimited duration. Time is folded into a triangle 0→0.5→0
		// over each unit, eased, and mapped to a scale of 0.75 + 0.5·value. OnDestroy stops it
		// through its handle.
		_notifierTweener = Tweener.Start(float.PositiveInfinity, (t) => 
		{
			if(notifier.activeSelf)
			{
				t %= 1;

				if (t > 0.5f) 
				{
					t = 1 - t;
				}

				t = Tweener.CircEaseInOut(t,0,1,1); 
				notifierTarget.GetComponent<RectTransform>().localScale = Vector3.one * 0.75f + Vector3.one * (t) * 0.5f;
			}
		});
		Settings.ColorblindModeChanged += UpdateColor;
	}

	void OnDestroy()
	{
		Tweener.Stop(_notifierTweener);
		Settings.ColorblindModeChanged -= UpdateColor;
	}
	
	private void UpdateColor()
	{
		List<List<Sprite>> buttonSprites = new List<List<Sprite>> 
		{
			buttonSpritesRed, buttonSpritesNavy, buttonSpritesViolet, buttonSpritesTeal,
			buttonSpritesGrey, buttonSpritesYellow, buttonSpritesBlue, buttonSpritesOrange
		};

		// The list is indexed by the depot colour's integer value, so its order must match the
		// enum order. Each list holds three normal sprites followed by three colourblind ones, and
		// the offset picks the set.
		var sprites = buttonSprites[(int)_depot.color];
		int offset = Settings.ColorblindMode ? 3 : 0;

		UIUtils.SetupButton(cityButton, 
			sprites[offset], sprites[offset + 1], sprites[offset + 2], sprites[offset]);

		// Update elements with colors
		if (notifier.activeSelf && _departator != null && _departator.SheduledDestination != null) 
		{
			TrainSheduled();
		}
	}
	
	void Update()
	{
		var position = UIUtils.WorldToUI(_depot.transform.position + Vector3.up);

		var width = Screen.width;
		var height = Screen.height;

		float minX = 30;
		float minY = 2;
		float maxX = width - 30;
		float maxY = height - 75;

		if (countdown.activeSelf)
		{
			maxX -= 70;
			maxY -= 40;
		}
		else if(notifier.activeSelf)
			maxX -= 15;
		
		// A visible countdown or notifier shrinks the right and top limits. Y is clamped first
		// because the right limit depends on it. On a 1080-pixel screen with neither visible, maxY
		// is 1005, and a clamped Y above 760 takes another 57 off maxX.
		float clY = Mathf.Max(minY, Mathf.Min(maxY, position.y));
		if (clY > maxY - 245)
			maxX -= 57;
		float clX = Mathf.Max(minX, Mathf.Min(maxX, position.x));

		var offscreen = clX != position.x || clY != position.y;
		
		position.x = clX;
		position.y = clY;
		transform.position = position;
		
		// Button
		cityButton.image.color = new Color(1f, 1f, 1f, offscreen ? 0.5f : 1);
	}

	private void CountdownStarted()
	{
		countdown.SetActive(true);
		countdownCounter.GetComponent<AnimatedImage>().RestartAnimation();
		
		var color = _departator.SheduledDestination.GetComponent<Depot>().color;
		var icons = Settings.ColorblindMode ? trainIconSpritesCB : trainIconSprites;
		countdownTarget.sprite = icons[(int)color]; 
		
		// The notifier switches to the queued destination's colour while the countdown shows the
		// scheduled one.
		var queuedColor = _departator.QueuedDestination.GetComponent<Depot>().color;
		SetNotifierColor(queuedColor);
	}

	private void TrainSheduled()
	{
		notifier.SetActive(true);
		Depot.DepotColor clr = _departator.SheduledDestination.GetComponent<Depot>().color;
		SetNotifierColor(clr);
	}

	void SetNotifierColor(Depot.DepotColor clr)
	{
		var notifierImages = Settings.ColorblindMode ? notifierSpritesCB : notifierSprites;
		var spriteNotifier = notifierImages[(int)clr];

		UIUtils.SetupButton(notifierTarget, spriteNotifier, spriteNotifier, spriteNotifier, spriteNotifier);
	}

	private void TrainDeparted()
	{
		countdown.SetActive(false);
		notifier.SetActive(false);
	}

	void FixedUpdate () 
	{
		_dispatchEnabled = !countdown.activeSelf && _departator.DispatchAllowed;
		// Rounds the reward down to hundreds, so 1234.7 becomes 1200, then tints the text toward
		// red by the value RewardChangeTime returns.
		int bounty = Mathf.FloorToInt(_departator.Reward * 0.01f) * 100;
		notifierReward.text = Money.Prepare(bounty, false);
		notifierReward.color = Color.Lerp(Color.white, Color.red, Train.RewardChangeTime(_departator.Reward, bounty));
		
		cityButton.interactable = _dispatchEnabled;
		cityButton.image.color = _dispatchEnabled ? _active : _inactive;

		notifierTarget.interactable = _dispatchEnabled;
		notifierTarget.image.color = _dispatchEnabled ? _active : _inactive;

		// A rate of zero makes AnimatedImage skip its updates, which freezes the counter while the
		// game is paused. Otherwise the counter runs at 12 frames per second times the game speed.
		countdownCounter.GetComponent<AnimatedImage>().framesPerSecond = The.Game.Paused ? 0 : (12f * The.Game.SpeedMultiplier);
	}
	
	private int _notifierTweener;
	private Depot _depot;

	public void IconClicked()
	{
		// In zen mode a click first spawns the departator. After that, if dispatch is allowed, it
		// departs a waiting train or schedules one. Outside zen mode a click only departs a
		// waiting train.
		if (The.ZenMode) 
		{
			// Spawn if not spawned
			if (!_departator.Spawned)
			{
				_departator.Spawn();
			}
			// Depart if spawned and dispatch allowed
			else if (_dispatchEnabled) 
			{
				// If has train - depart
				if (_departator.TrainWaiting) 
				{
					_departator.Depart();
				}
				// Not spawned by order? - make order
				else 
				{
					_departator.ScheduleTrain(true, The.Game.GetBestTargetDepot(_departator));
				}
			}
		} 
		else 
		{
			if (_departator.TrainWaiting && _dispatchEnabled)
			{
				_departator.Depart();
			}
		}
	}

}
