/*
 * Drives the main menu screen: it writes the version line, creates the shared tooltip copy and
 * shows which game mode is selected through one image and two labels. OnModeChanged flips
 * The.ZenMode only while the static canSwitchMode flag is true, then redraws the mode visuals and
 * has the controller swap books. FadeOut and FadeIn both clear that flag and tween a full-screen
 * fader. Neither of them sets the flag back to true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour {
	public Image modeImage;

	public Sprite classicSprite;

	public Sprite sandboxSprite;

	public Text sandboxText;

	public Text classicText;

	public Text versionLabel;

	public Image fader;

	public Text faderText;

	public TooltipPrototype tooltipPrototype;

	public MenuController controller;

	[HideInInspector]
	public static bool canSwitchMode;
	
	private void Start() {
		versionLabel.text = String.Format(Locale.UsageDisclaimer, The.version);
		// Registers a fresh instance of the prototype, not the prototype itself, together with
		// this object's RectTransform.
		TooltipPrototype.Init((Instantiate(tooltipPrototype.gameObject) as GameObject).GetComponent<TooltipPrototype>(), GetComponent<RectTransform>());
		UpdateUI();
	}

	public void OnModeChanged() {
		if (canSwitchMode) {
			The.ZenMode = !The.ZenMode;
			UpdateUI();
			controller.SwapBooks();
		}
	}

	/// <summary>
	/// Both labels are reset to the lighter color first, so exactly one label, the current mode's,
	/// ends up with the darker color.
	/// </summary>
	private void UpdateUI() {
		modeImage.sprite = The.ZenMode ? sandboxSprite : classicSprite;
		classicText.color = new Color32(83, 77, 68, 255);
		sandboxText.color = new Color32(83, 77, 68, 255);
		if (The.ZenMode) {
			sandboxText.color = new Color32(43, 43, 43, 255);
		} else {
			classicText.color = new Color32(43, 43, 43, 255);
		}
	}

	/// <summary>
	/// Removes IgnorePointerEvents from the fader, then over 0.5 s raises the alpha of the fader
	/// and its text from 0 to 1. The callback runs on the final step.
	/// </summary>
	public void FadeOut(Action callback) {
		canSwitchMode = false;
		Destroy(fader.gameObject.GetComponent<IgnorePointerEvents>());
		Tweener.Start(0.5f, (t, info) => {
			fader.color = new Color(0.0f, 0.0f, 0.0f, t);
			faderText.color = new Color(1.0f, 1.0f, 1.0f, t);
			if (info.last) {
				if (callback != null) {
					callback();
				}
			}
		});
	}

	/// <summary>
	/// Over 1 s the fader's alpha drops from 1 to 0 while its text stays transparent.
	/// IgnorePointerEvents is added back only on the final step, before the callback.
	/// </summary>
	public void FadeIn(Action callback = null) {
		canSwitchMode = false;
		Tweener.Start(1.0f, (t, info) => {
			fader.color = new Color(0.0f, 0.0f, 0.0f, 1.0f - t);
			faderText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			if (info.last) {
				fader.gameObject.AddComponent<IgnorePointerEvents>();
				if (callback != null) {
					callback();
				}
			}
		});
	}
}
