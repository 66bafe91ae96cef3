/*
 * One shared dialog instance shows the settings. Show creates it on first use from the menu's or
 * the game UI's prefab, reparents it, loads every control from Settings and blocks hot keys.
 * Slider and toggle handlers write straight to Settings, while resolution, quality and language
 * step through lists with wrap-around and show their choice in labels. Hide clears Visible, and
 * unblocks hot keys and unpauses the game only when the dialog was opened from the game.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The settings: volumes, colourblind mode, resolution and full screen, quality, language, zoom, scroll speed,
// key bindings (its KeyBindingPanels) and clearing the progress. Opened from the menu and from the game's menu.
public class OptionsDialog : MonoBehaviour
{
	public Slider effectsSlider;
	public Slider musicSlider;
	public Slider scrollSpeedSlider;
	public Toggle colorblindToggle;
	public Toggle fullscreenToggle;
	public Toggle invertZoomToggle;
	public Text resolutionLabel;
	public Text qualityLabel;
	public Text languageLabel;
	public GameObject deleteConfirmation;

	// Quality levels offered, with the Locale names of each.
	private static readonly int[] QualityLevels = { 0, 2, 3, 5 };
	/// <summary>
	/// Parallel to QualityLevels: entry i names the Locale property shown for level
	/// QualityLevels[i].
	/// </summary>
	private static readonly string[] QualityNames = { "QualityFastest", "QualityGood", "QualityRecommended", "QualityFantastic" };

	/// <summary>
	/// Kept across Show calls, so the prefab picked on the first call stays in use while the
	/// instance lives.
	/// </summary>
	private static OptionsDialog _instance;

	private bool _fromMenu;
	private int _resolution;

	public static event Action Shown;

	public static bool Visible { get; private set; }

	public static void Show(Transform parent, bool fromMenu)
	{
		if (_instance == null)
		{
			OptionsDialog prefab = fromMenu ? MenuController.instance.optionsDialogPrefab : UIRoot.instance.optionsDialogPrefab;
			_instance = (Instantiate(prefab.gameObject) as GameObject).GetComponent<OptionsDialog>();
		}
		_instance.transform.SetParent(parent, false);
		_instance.gameObject.SetActive(true);
		_instance._fromMenu = fromMenu;
		_instance.Refresh();
		Visible = true;
		HotKeys.InputBlocked = true;
		// Raised only after the controls are refreshed and Visible and the input block are set.
		if (Shown != null)
		{
			Shown();
		}
	}

	public static void Hide()
	{
		Visible = false;
		if (_instance == null)
		{
			return;
		}
		_instance.gameObject.SetActive(false);
		if (!_instance._fromMenu)
		{
			HotKeys.InputBlocked = false;
			The.Game.Paused = false;
		}
	}

	void OnDestroy()
	{
		Visible = false;
	}

	private void Refresh()
	{
		effectsSlider.value = Settings.SoundVolume;
		musicSlider.value = Settings.MusicVolume;
		scrollSpeedSlider.value = Settings.ScrollSpeed;
		colorblindToggle.isOn = Settings.ColorblindMode;
		fullscreenToggle.isOn = Settings.Fullscreen;
		invertZoomToggle.isOn = Settings.InvertZoom;
		var resolutions = Settings.Resolutions.ToList();
		// A stored size missing from Settings.Resolutions gives -1, which becomes 0, the first
		// entry.
		_resolution = Math.Max(0, resolutions.FindIndex(r => r.width == Settings.ResolutionX && r.height == Settings.ResolutionY));
		deleteConfirmation.SetActive(false);
		UpdateLabels();
	}

	private void UpdateLabels()
	{
		Resolution resolution = Settings.Resolutions.ElementAt(_resolution);
		resolutionLabel.text = string.Format(Locale.ResolutionPattern, resolution.width, resolution.height);
		// Reflection reads the static Locale property named in QualityNames, so GetValue takes a
		// null target.
		qualityLabel.text = (string)typeof(Locale).GetProperty(QualityNames[QualityIndex]).GetValue(null, null);
		languageLabel.text = Locale.LocaleName;
	}

	private int QualityIndex
	{
		get
		{
			// Finds the highest offered level not above the current one: level 4 gives index 2
			// (level 3, QualityRecommended); a negative level gives -1, which falls back to 0.
			int index = Array.FindLastIndex(QualityLevels, level => level <= Settings.QualityLevel);
			return Math.Max(0, index);
		}
	}

	public void OnEffectsVolumeChanged()
	{
		Settings.SoundVolume = effectsSlider.value;
	}

	public void OnMusicVolumeChanged()
	{
		Settings.MusicVolume = musicSlider.value;
	}

	public void OnScrollSpeedChanged()
	{
		Settings.ScrollSpeed = scrollSpeedSlider.value;
	}

	public void OnColorblindModeChanged()
	{
		Settings.ColorblindMode = colorblindToggle.isOn;
	}

	public void OnInvertZoomChanged()
	{
		Settings.InvertZoom = invertZoomToggle.isOn;
	}

	public void OnResolutionClick(int step)
	{
		int count = Settings.Resolutions.Count();
		// Adding count keeps the sum non-negative when stepping back: index 0, step -1 and 5
		// resolutions give 4.
		_resolution = (_resolution + step + count) % count;
		UpdateLabels();
	}

	// Resolution and full screen take effect here.
	public void OnApplyClick()
	{
		Resolution resolution = Settings.Resolutions.ElementAt(_resolution);
		Settings.SetResolution(resolution.width, resolution.height, fullscreenToggle.isOn);
	}

	public void OnQualityClick(int step)
	{
		// Steps from the nearest offered level, so an unlisted current level such as 4 moves to 5
		// on step +1.
		int index = (QualityIndex + step + QualityLevels.Length) % QualityLevels.Length;
		Settings.QualityLevel = QualityLevels[index];
		UpdateLabels();
	}

	public void OnLanguageClick(int step)
	{
		int count = Enum.GetValues(typeof(Locale.Locales)).Length;
		// Cycles the language by its integer value: value 2 of 3 with step +1 wraps to 0.
		Settings.Language = (Locale.Locales)(((int)Settings.Language + step + count) % count);
		UpdateLabels();
	}

	public void OnDeleteProgressClick()
	{
		deleteConfirmation.SetActive(true);
	}

	public void OnDeleteConfirmClick()
	{
		Storage.ResetPropgress();
		deleteConfirmation.SetActive(false);
		// From the game, the dialog stays open with only the confirmation hidden.
		if (_fromMenu)
		{
			MenuController.UI.FadeOut(() => Application.LoadLevel(Game.MenuLevel)); // the menu builds the book from Storage as it loads
		}
	}

	public void OnDeleteCancelClick()
	{
		deleteConfirmation.SetActive(false);
	}

	public void OnCloseClick()
	{
		Hide();
	}
}
