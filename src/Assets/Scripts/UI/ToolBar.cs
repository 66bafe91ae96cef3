/*
 * Runs the in-game toolbar: it slides the side panels and gauge on and off screen, turns the tool,
 * pause and speed buttons into changes on The.Game, and shows game state back to the player.
 * FixedUpdate refreshes the date, time slider, money, train price, add-train availability, spawn
 * gauge and bonus panels on every physics step. In zen mode the money panel and gauge are hidden
 * and the time slider can set the year; otherwise the slider is display-only. Tax updates are held
 * back while the tax animation plays and the latest value is applied when it ends.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class ToolBar : MonoBehaviour
{
	private const float RecipeOpenY = -100f;

	private const float RecipeClosedY = 0f;

	public RectTransform leftPanel;

	public RectTransform rightPanel;

	public Button controlButton;

	public Button buildButton;

	public Button destroyButton;

	public Button addTratinButton;

	public RectTransform trainPricePanel;

	public List<Text> trainPriceLabel;

	public RectTransform moneyPanel;

	public Image moneyHightlightImage;

	public List<Text> moneyLabel;

	public RectTransform recipePanel;

	public Text recipeLabel;

	public Button pauseButton;

	public Button resumeButton;

	public Slider speedSlider;

	public Toggle speedX1;

	public Toggle speedX2;

	public Toggle speedX4;

	public Slider timeSlider;

	public List<Text> timeLabel;

	public GameObject gauge;

	public RectTransform gaugeArrow;

	public List<SideScreenBonusInfo> bonusInfos;

	public Animator reciepAnimator;

	/// <summary>
	/// Level time after which the add-train button may be enabled again; the starting value keeps
	/// it disabled for the first 5 seconds of a level.
	/// </summary>
	private float _disableAddTrainButtonTime = 5f;

	/// <summary>
	/// Handle of the running money-highlight tween, or -1 when none is running.
	/// </summary>
	private int _moneyHighlightTweener = -1;

	public void Show()
	{
		float leftWidth = leftPanel.rect.width;
		float rightWidth = rightPanel.rect.width;
		CommonAudio.MovePanel();
		// Over 0.5 s each panel moves from one width off screen to its anchored spot: at t = 0 the
		// left panel sits at -leftWidth, at t = 1 at 0. The gauge moves in from the offset (82,
		// -82) in the same way.
		Tweener.Start(
			0.5f,
			delegate(float t)
			{
				leftPanel.SetAnchoredPositionX(-leftWidth * (1f - t));
				rightPanel.SetAnchoredPositionX(rightWidth * (1f - t));
				gauge.GetComponent<RectTransform>().SetAnchoredPosition(new Vector2(1f, -1f) * 82f * (1f - t));
			},
			Tweener.ExpoEaseOut);
	}

	public void Hide(bool instant = false)
	{
		float leftWidth = leftPanel.rect.width;
		float rightWidth = rightPanel.rect.width;
		// The instant branch sets the same end positions that the tween reaches at t = 1, with no
		// sound.
		if (instant)
		{
			leftPanel.SetAnchoredPositionX(-leftWidth);
			rightPanel.SetAnchoredPositionX(rightWidth);
			gauge.GetComponent<RectTransform>().SetAnchoredPosition(new Vector2(82f, -82f));
		}
		else
		{
			CommonAudio.MovePanel();
			Tweener.Start(0.5f, delegate(float t)
			{
				leftPanel.SetAnchoredPositionX(-t * leftWidth);
				rightPanel.SetAnchoredPositionX(t * rightWidth);
				gauge.GetComponent<RectTransform>().SetAnchoredPosition(new Vector2(1f, -1f) * 82f * t);
			}, Tweener.SineEaseIn);
		}
	}

	public void UpdateSwitchMode()
	{
		controlButton.interactable = true;
		buildButton.interactable = true;
		destroyButton.interactable = true;
		switch (The.Game.InteractionMode)
		{
		case InteractionMode.PathControl:
			controlButton.interactable = false;
			break;
		case InteractionMode.RailPainting:
			buildButton.interactable = false;
			break;
		case InteractionMode.ObjectsErasing:
			destroyButton.interactable = false;
			break;
		}
	}

	public void UpdateSpeedSlider()
	{
		// A multiplier of 0 leaves the slider and toggles unchanged. Slider index 0, 1, 2 maps to
		// speed 1, 2, 4; any other multiplier clears all toggles and sets the slider to 0.
		if (The.Game.SpeedMultiplier != 0f)
		{
			int speedIndex = 0;
			speedX1.isOn = false;
			speedX2.isOn = false;
			speedX4.isOn = false;
			if (The.Game.SpeedMultiplier == 1f)
			{
				speedIndex = 0;
				speedX1.isOn = true;
			}
			else if (The.Game.SpeedMultiplier == 2f)
			{
				speedIndex = 1;
				speedX2.isOn = true;
			}
			else if (The.Game.SpeedMultiplier == 4f)
			{
				speedIndex = 2;
				speedX4.isOn = true;
			}
			speedSlider.value = speedIndex;
		}
		if (The.Game.Paused)
		{
			pauseButton.gameObject.SetActive(false);
			resumeButton.gameObject.SetActive(true);
		}
		else
		{
			pauseButton.gameObject.SetActive(true);
			resumeButton.gameObject.SetActive(false);
		}
	}

	public void ControlButtonClick()
	{
		The.Game.InteractionMode = InteractionMode.PathControl;
	}

	public void BuildButtonClick()
	{
		The.Game.InteractionMode = InteractionMode.RailPainting;
	}

	public void DestroyButtonClick()
	{
		The.Game.InteractionMode = InteractionMode.ObjectsErasing;
	}

	public void AddTrainButtonClick()
	{
		The.Game.SheduleTrain(true);
		// Blocks the button for 5 seconds of level time after each click.
		_disableAddTrainButtonTime = The.Game.LevelTime + 5f;
	}

	public void MenuButtonClick()
	{
		MenuDialog.Show(UIRoot.instance.dialogsLayer);
	}

	public void PauseButtonClick()
	{
		The.Game.Paused = true;
		The.Game.WasPaused = true;
	}

	public void ResumeButtonClick()
	{
		The.Game.Paused = false;
	}

	public void SpeedX1ButtonClick()
	{
		The.Game.SpeedMultiplier = 1f;
	}

	public void SpeedX2ButtonClick()
	{
		The.Game.SpeedMultiplier = 2f;
	}

	public void SpeedX4ButtonClick()
	{
		The.Game.SpeedMultiplier = 4f;
	}

	public void SpeedSliderValueChanged()
	{
		// Inverse of the mapping in UpdateSpeedSlider: 0 → x1, 1 → x2, 2 → x4; any other value is
		// ignored.
		if (speedSlider.value == 0f)
		{
			The.Game.SpeedMultiplier = 1f;
		}
		else if (speedSlider.value == 1f)
		{
			The.Game.SpeedMultiplier = 2f;
		}
		else if (speedSlider.value == 2f)
		{
			The.Game.SpeedMultiplier = 4f;
		}
	}

	public void TimeSliderValueChanged()
	{
		if (The.ZenMode)
		{
			// Inverse of the slider value computed in FixedUpdate. For example, with levelLength
			// 600 and yearLength 60, a slider value of 0.5 gives startYear + 5.
			The.Game.Year = The.Game.config.startYear + timeSlider.value * The.Game.config.levelLength / The.Game.config.yearLength;
		}
	}

	private void HighlightMoney(float t, Tweener.Info info)
	{
		// Turns t in [0, 1] into a triangle pulse: alpha rises to 1 at t = 0.5 and falls back to
		// 0, so t = 0.75 gives alpha 0.5.
		if (t > 0.5f)
		{
			t = 1f - t; // fading out again
		}
		moneyHightlightImage.color = new Color(1f, 1f, 1f, t * 2f);
		if (info.last)
		{
			// Starts a new 5-second pulse after the last step, so the highlight keeps repeating
			// until FixedUpdate stops it.
			_moneyHighlightTweener = Tweener.Start(5f, HighlightMoney);
		}
	}

	private void UpdateLocale()
	{
		// Rebuilds the month names from the comma-separated locale string. FixedUpdate indexes
		// this array with values 0 to 11.
		months = (from s in Locale.Months.Split(',')
		select s.Trim()).ToArray();
	}

	private void Awake()
	{
		Localize.LocaleChanged += UpdateLocale;
	}

	private void OnDestroy()
	{
		Localize.LocaleChanged -= UpdateLocale;
	}

	private void Start()
	{
		UpdateLocale();
		if (The.ZenMode)
		{
			moneyPanel.gameObject.SetActive(false);
			gauge.SetActive(false);
		}
		else
		{
			timeSlider.interactable = false;
			timeSlider.handleRect.gameObject.SetActive(false);
		}
		moneyHightlightImage.color = new Color(1f, 1f, 1f, 0f);
	}

	private void FixedUpdate()
	{
		// The month is the whole part of 12 × the year's fraction; for example, 1850.5 gives
		// months[6].
		int year = Mathf.FloorToInt(The.Game.Year);
		float month = 12f * (The.Game.Year - year);
		string dateText = months[(int)month] + " " + year;
		timeLabel.ForEach(delegate(Text l)
		{
			l.text = dateText;
		});
		float value = (The.Game.Year - The.Game.Config.startYear) * The.Game.config.yearLength / The.Game.config.levelLength;
		timeSlider.value = value;
		if (!The.ZenMode)
		{
			moneyLabel.ForEach(delegate(Text l)
			{
				l.text = The.Game.Money.StringValue;
			});
			// The highlight starts once when money drops below 10000. It is stopped and made fully
			// transparent again when money is at or above that amount.
			if (The.Game.Money.Value < 10000)
			{
				if (_moneyHighlightTweener == -1)
				{
					_moneyHighlightTweener = Tweener.Start(5f, HighlightMoney);
				}
			}
			else if (_moneyHighlightTweener != -1)
			{
				Tweener.Stop(_moneyHighlightTweener);
				_moneyHighlightTweener = -1;
				moneyHightlightImage.color = new Color(1f, 1f, 1f, 0f);
			}
		}
		float newTrainPrice = The.Game.AdvancedTrainPrice;
		trainPriceLabel.ForEach(delegate(Text l)
		{
			l.text = Money.Prepare(newTrainPrice);
		});
		bool departatorFree = false;
		foreach (Departator departator in The.Game.Departators)
		{
			if (!departator.TrainWaiting)
			{
				departatorFree = true;
				break;
			}
		}
		if (The.ZenMode)
		{
			// In zen mode the price, cooldown and free-departator checks are not used; only the
			// departator count matters.
			addTratinButton.interactable = The.Game.Departators.Count > 1;
		}
		else
		{
			// All of these must hold: the cooldown is over, the price is below current money, at
			// least one departator has no train waiting, and the level has not run out (unless
			// free play).
			addTratinButton.interactable = _disableAddTrainButtonTime < The.Game.LevelTime && newTrainPrice < The.Game.Money.Value && departatorFree && (The.Game.FreePlay || The.Game.LevelTime < The.Game.Config.levelLength);
			Vector3 eulerAngles = gaugeArrow.eulerAngles;
			// The target angle is 90° at spawn progress 0 and 0° at progress 1. Each step closes
			// 10% of the remaining gap, so going from 90 towards 0 gives 81 first.
			float targetAngle = Mathf.Lerp(90f, 0f, The.Game.TrainSpawnProgress);
			eulerAngles.z = Mathf.Lerp(eulerAngles.z, targetAngle, 0.1f);
			gaugeArrow.eulerAngles = eulerAngles;
		}
		// Bonus panels are rebuilt only when LevelBonus.UpdateRequired is set, and the flag is
		// cleared afterwards.
		if (!LevelBonus.UpdateRequired)
		{
			return;
		}
		if (The.Game.LevelBonuses.Count > 0)
		{
			for (int i = 0; i < The.Game.LevelBonuses.Count; i++)
			{
				// Bonus i is shown in panel slot i, so bonusInfos needs at least as many entries
				// as LevelBonuses.
				SideScreenBonusInfo sideScreenBonusInfo = UIRoot.instance.toolbar.bonusInfos[i];
				LevelBonus levelBonus = The.Game.LevelBonuses[i];
				if (levelBonus != null)
				{
					sideScreenBonusInfo.image.sprite = levelBonus.Icon;
					string text = levelBonus.BriefingMessage;
					if (levelBonus.PercentageValue)
					{
						// Appends "passed / total", with both values rounded up.
						text += $"\n{Money.FormatNum(Mathf.CeilToInt(levelBonus.PassedPart))} / {Money.FormatNum(Mathf.CeilToInt(levelBonus.TotalPart))}";
					}
					sideScreenBonusInfo.label.text = text;
				}
			}
		}
		LevelBonus.UpdateRequired = false;
	}

	private bool _suppressTaxUpdate;

	private float _savedTax;

	private string[] months;

	public void StartTaxAnimation()
	{
		// While this flag is set, UpdateTaxValue only stores the value. OnTaxAnimationEnded clears
		// the flag and shows the last stored value.
		_suppressTaxUpdate = true;
		reciepAnimator.Play("TaxAnimation");
	}

	public void OnTaxAnimationEnded()
	{
		_suppressTaxUpdate = false;
		UpdateTaxValue(_savedTax);
	}

	public void UpdateTaxValue(float value)
	{
		if (!_suppressTaxUpdate)
		{
			// The value is cast to int and negated before formatting, so 12.7 is shown as -12.
			recipeLabel.text = string.Format(Locale.Bill, Money.Prepare(-(int)value, true));
			_savedTax = value;
		}
		else
		{
			_savedTax = value;
		}
	}
}
