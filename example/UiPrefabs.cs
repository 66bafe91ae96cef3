/*
 * Builds the options dialog and tooltip prefabs in code. OptionsDialog lays its controls out top
 * to bottom through the local Row, which moves a shared y down 32 units per call. So the order of
 * Row calls is the order of rows on screen. Each control is wired to a named method on the dialog
 * or a key-binding panel and kept in that component's fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The UI prefabs the game instantiates: the options dialog (from the menu and from a level) and the tooltip.
// Controls are named for the player's `click NAME` / `set NAME VALUE`; static captions are named <LocaleKey>Label.
static class UiPrefabs
{
	public static OptionsDialog OptionsDialog()
	{
		RectTransform root = Kit.UiPrefab("OptionsDialog", 800, 1000);
		var dialog = root.Add<OptionsDialog>();
		// A full-screen overlay at 60% black behind the dialog.
		Kit.Image("Shader", root, 0, 0, 1920, 1080).color = new Color(0, 0, 0, 0.6f);
		float y = 480;
		// The next row down, with the caption showing the Locale string named key on its left.
		float Row(string key)
		{
			// y is shared by every call, so a heading-only row still uses up a row: Settings sits
			// at 480, SoundSettings at 448, Effects at 416.
			y -= 32;
			if (key != null)
				Caption(key, root, -250, y);
			return y;
		}

		Caption("Settings", root, 0, y);
		Row("SoundSettings");
		// Row runs as an argument before the slider is created, so the slider lands on the same
		// row as its caption.
		dialog.effectsSlider = Kit.Slider("EffectsVolume", root, dialog, "OnEffectsVolumeChanged", 0, 1, false, 100, Row("Effects"));
		dialog.musicSlider = Kit.Slider("MusicVolume", root, dialog, "OnMusicVolumeChanged", 0, 1, false, 100, Row("Music"));

		Row("VideoSettings");
		dialog.resolutionLabel = Chooser("Resolution", root, dialog, "OnResolutionClick", Row("Resolution"));
		dialog.qualityLabel = Chooser("Quality", root, dialog, "OnQualityClick", Row("Quality"));
		dialog.colorblindToggle = Kit.Toggle("ColorblindMode", root, dialog, "OnColorblindModeChanged", 100, Row("ColorblindMode"));
		dialog.fullscreenToggle = Kit.Toggle("Fullscreen", root, null, null, 100, Row("Fullscreen")); // applied by Apply
		// Row(null) takes a row without a left caption; the button carries its own centred caption
		// instead.
		Captioned(Kit.Button("Apply", root, dialog, "OnApplyClick", null, 100, Row(null)), "Apply");

		Row("Controls");
		dialog.invertZoomToggle = Kit.Toggle("InvertZoom", root, dialog, "OnInvertZoomChanged", 100, Row("InvertZoom"));
		dialog.scrollSpeedSlider = Kit.Slider("ScrollSpeed", root, dialog, "OnScrollSpeedChanged", 0, 100, false, 100, Row("ScrollSpeed"));
		// One row per KeyBinding value, so each added binding extends the dialog downward.
		foreach (Settings.KeyBinding binding in Enum.GetValues(typeof(Settings.KeyBinding)))
			KeyBinding(binding, root, Row(null));

		dialog.languageLabel = Chooser("Language", root, dialog, "OnLanguageClick", Row("Language"));
		Captioned(Kit.Button("DeleteProgress", root, dialog, "OnDeleteProgressClick", null, 100, Row(null)), "DeleteProgress");
		RectTransform confirmation = Kit.Ui("DeleteConfirmation", root, 0, Row(null), 400, 60);
		Captioned(Kit.Button("DeleteConfirm", confirmation, dialog, "OnDeleteConfirmClick", null, -60), "Delete");
		Captioned(Kit.Button("DeleteCancel", confirmation, dialog, "OnDeleteCancelClick", null, 60), "Cancel");
		// Starts hidden, with the dialog holding a reference in deleteConfirmation.
		confirmation.gameObject.SetActive(false);
		dialog.deleteConfirmation = confirmation.gameObject;
		// Placed at a fixed corner position, outside the Row flow.
		Kit.Button("Close", root, dialog, "OnCloseClick", null, 370, 470);
		return dialog;
	}

	public static TooltipPrototype Tooltip()
	{
		RectTransform root = Kit.UiPrefab("Tooltip", 200, 40);
		var tooltip = root.Add<TooltipPrototype>();
		// The body sits above the small handle, and the text label is nested inside the body.
		tooltip.body = Kit.Image("TooltipBody", root, 0, 24, 200, 32);
		tooltip.handle = Kit.Image("TooltipHandle", root, 0, 4, 12, 8);
		tooltip.text = Kit.Label("TooltipText", tooltip.body.transform);
		return tooltip;
	}

	private static Text Caption(string key, Transform parent, float x, float y)
	{
		// The object is named key plus "Label", and key goes in as the locale string.
		return Kit.Localized(key + "Label", parent, key, x, y);
	}

	private static void Captioned(Button button, string key)
	{
		Caption(key, button.transform, 0, 0);
	}

	// "<name>Prev" value "<name>Next": buttons calling method with -1 / 1 around the label "<name>Value".
	private static Text Chooser(string name, Transform parent, OptionsDialog dialog, string method, float y)
	{
		// Prev at x 0 and Next at 240 flank the value label at 120.
		Kit.Button(name + "Prev", parent, dialog, method, -1, 0, y);
		Kit.Button(name + "Next", parent, dialog, method, 1, 240, y);
		return Kit.Label(name + "Value", parent, "", 120, y);
	}

	// A KeyBindingPanel: the binding's Locale name, and two key fields to click ("<Binding>Key1/2") showing "<Binding>Value1/2".
	private static void KeyBinding(Settings.KeyBinding binding, Transform parent, float y)
	{
		string name = binding.ToString();
		var panel = Kit.Ui(name + "Binding", parent, 0, y, 700, 30).Add<KeyBindingPanel>();
		panel.keyBinding = binding;
		panel.title = Kit.Localized(name + "Title", panel.transform, name, -250, 0).GetComponent<Localize>();
		panel.inactiveSprite = Kit.Sprite("KeyField");
		panel.activeSprite = Kit.Sprite("KeyFieldActive");
		// The out arguments fill the panel's value1 and value2 labels as each field is built.
		panel.field1 = KeyField(panel, name + "Key1", "OnField1Click", 60, name + "Value1", out panel.value1);
		panel.field2 = KeyField(panel, name + "Key2", "OnField2Click", 200, name + "Value2", out panel.value2);
	}

	private static Image KeyField(KeyBindingPanel panel, string name, string method, float x, string valueName, out Text value)
	{
		Button field = Kit.Button(name, panel.transform, panel, method, null, x, 0);
		// Fields start with the inactive sprite, and the returned Image is stored in field1 or
		// field2.
		field.image.sprite = panel.inactiveSprite;
		value = Kit.Label(valueName, field.transform);
		return field.image;
	}
}
