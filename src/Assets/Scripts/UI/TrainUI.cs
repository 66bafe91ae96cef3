/*
 * Floating control panel for one train. It follows the train on screen, shows its reward, and
 * swaps the pause button for resume and reverse buttons. Button sprites are chosen by the
 * destination's color and the colorblind setting. Train must be assigned before Update runs, since
 * Update and UpdateColor read _train without a null check.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrainUI : MonoBehaviour
{
	private Train _train;

	public Button pauseButton;
	public Button resumeButton;
	public Button reverseButton;
	public Text rewardLabel;

	/// <summary>
	/// Each list is indexed by the destination color's integer value, so every list needs an entry
	/// for each color; the CB lists are used when colorblind mode is on.
	/// </summary>
	public List<Sprite> trainNormal;
	public List<Sprite> trainOver;
	public List<Sprite> trainPressed;
	public List<Sprite> trainResumeNormal;
	public List<Sprite> trainResumeOver;
	public List<Sprite> trainResumePressed;
	public List<Sprite> trainReverseNormal;
	public List<Sprite> trainReverseOver;
	public List<Sprite> trainReversePressed;
	public List<Sprite> trainReverseDisabled;

	public List<Sprite> trainNormalCB;
	public List<Sprite> trainOverCB;
	public List<Sprite> trainPressedCB;
	public List<Sprite> trainResumeNormalCB;
	public List<Sprite> trainResumeOverCB;
	public List<Sprite> trainResumePressedCB;
	public List<Sprite> trainReverseNormalCB;
	public List<Sprite> trainReverseOverCB;
	public List<Sprite> trainReversePressedCB;
	public List<Sprite> trainReverseDisabledCB;

	public Train Train
	{
		get { return _train; }
		set
		{
			_train = value;
			UpdateColor();
			// Runs Update at once so position, label and buttons are correct before the next
			// frame.
			Update();
		}
	}

	private static readonly Color DisabledColor = new Color(1f, 1f, 1f, 0.5f);
	private static readonly Color EnabledColor = new Color(1f, 1f, 1f, 1f);

	void Start()
	{
		rewardLabel.enabled = !The.ZenMode;
		// Removed again in Stop through OnDestroy, so setting changes re-skin the buttons only
		// while this panel exists.
		Settings.ColorblindModeChanged += UpdateColor;
	}

	void Stop()
	{
		Settings.ColorblindModeChanged -= UpdateColor;
		_train = null;
	}
		
	void OnDestroy()
	{
		Stop();
	}

	void UpdateColor()
	{
		int color = (int)_train.Destination.color;
		bool colorblindMode = Settings.ColorblindMode;
		UIUtils.SetupButton(pauseButton,
			(colorblindMode ? trainNormalCB : trainNormal)[color],
			(colorblindMode ? trainOverCB : trainOver)[color],
			(colorblindMode ? trainPressedCB : trainPressed)[color]);
		UIUtils.SetupButton(resumeButton,
			(colorblindMode ? trainResumeNormalCB : trainResumeNormal)[color],
			(colorblindMode ? trainResumeOverCB : trainResumeOver)[color],
			(colorblindMode ? trainResumePressedCB : trainResumePressed)[color]);
		// Only the reverse button gets a disabled sprite, matching Update, which toggles
		// interactable on that button alone.
		UIUtils.SetupButton(reverseButton,
			(colorblindMode ? trainReverseNormalCB : trainReverseNormal)[color],
			(colorblindMode ? trainReverseOverCB : trainReverseOver)[color],
			(colorblindMode ? trainReversePressedCB : trainReversePressed)[color],
			(colorblindMode ? trainReverseDisabledCB : trainReverseDisabled)[color]);
	}

	void Update()
	{
		// Places the panel 1.5 world units above the train, converted to UI coordinates.
		this.transform.position = UIUtils.WorldToUI(_train.transform.position + Vector3.up * 1.5f);
		rewardLabel.text = Money.Prepare(_train.Reward);
		// Lerp clamps rewardChangeTime to 0..1: 0 gives white, 1 red, 0.5 halfway between.
		rewardLabel.color = Color.Lerp(Color.white, Color.red, _train.rewardChangeTime);
		// While paused without auto-reverse, resume and reverse replace the pause button.
		bool show = _train.Paused && !_train.AutoReverse;
		resumeButton.gameObject.SetActive(show);
		reverseButton.gameObject.SetActive(show);
		pauseButton.gameObject.SetActive(!show);

		Color color = _train.ControlAvailable ? EnabledColor : DisabledColor;
		pauseButton.image.color = color;
		reverseButton.image.color = color;
		resumeButton.image.color = color;
		reverseButton.interactable = _train.CanReverse;
	}

	public void PauseClick()
	{
		if (_train.ControlAvailable)
		{
			_train.StopTrain();
			// The callback is raised only when something has subscribed to it.
			if (The.Game.TrainStopeed != null)
			{
				The.Game.TrainStopeed();
			}
		}
	}

	public void ResumeClick()
	{
		if (_train.ControlAvailable)
		{
			_train.Resume();
		}
	}

	public void ReverseClick()
	{
		if (_train.ControlAvailable && _train.CanReverse)
		{
			_train.Reverse();
		}
	}
}
