/*
 * Builds the level's UI from code: a 1920 by 1080 root holding the input surface, the display
 * layers, the toolbar and the objective panels, plus the UI prefabs UIRoot holds (train and city
 * icons, dialogs, price labels). Buttons, toggles, sliders and pointer triggers are wired to
 * handler method names on their owning components through persistent listeners, so renaming a
 * handler means renaming its string here. Reflection fills sprite fields by name, so new sprite
 * fields on UIRoot and TrainUI get art without edits, while CityUI must declare a buttonSprites
 * field for each DepotColor name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The level's UI root: layers, the toolbar, and every prefab UIRoot holds. Positions are screen pixels.
static partial class LevelScene
{
	static UIRoot UiRoot()
	{
		// The root has no parent and sits at the origin.
		RectTransform root = Kit.Ui("UI Root", null, 0, 0, 1920, 1080);
		root.Add<CanvasScaler>();
		var ui = root.Add<UIRoot>();
		// The whole screen hands the map's pointer presses to UIRoot.
		RectTransform screen = Kit.Ui("Screen", root, 960, 540, 1920, 1080);
		// Presses and releases are both forwarded to UIRoot by method name.
		Kit.OnPointer(screen, EventTriggerType.PointerDown, ui, "OnPointerDown");
		Kit.OnPointer(screen, EventTriggerType.PointerUp, ui, "OnPointerUp");
		ui.iconsLayer = Kit.Ui("Icons", root);
		ui.infoLayer = Kit.Ui("Info", root);
		ui.textsLayer = Kit.Ui("Texts", root);
		// Only the dialogs layer and the fader are placed at 960, 540; the other layers sit at the
		// root's origin.
		ui.dialogsLayer = Kit.Ui("Dialogs", root, 960, 540);
		ui.tooltipsLayer = Kit.Ui("Tooltips", root);
		ui.fader = Kit.Image("Fader", root, 960, 540, 1920, 1080);
		ui.fader.color = Color.black;
		ui.blackBars = new[] { Kit.Ui("BlackBarLeft", root), Kit.Ui("BlackBarRight", root) };
		ui.toolbar = Toolbar(root);

		ui.trainUiPrefab = TrainUi();
		ui.cityUiPrefab = CityUi();
		ui.bridgeUiPrefab = Kit.UiPrefab("BridgeUI", 40, 40).Add<BridgeUI>();
		// The bridge and tunnel buttons both call the same IconClicked handler on the BridgeUI
		// prefab.
		Kit.Button("BridgeButton", ui.bridgeUiPrefab.transform, ui.bridgeUiPrefab, "IconClicked");
		Kit.Button("TunnelButton", ui.bridgeUiPrefab.transform, ui.bridgeUiPrefab, "IconClicked");
		ui.menuDialogPrefab = MenuDialog();
		ui.optionsDialogPrefab = UiPrefabs.OptionsDialog();
		ui.objectivesDialogPrefab = ObjectivesDialog();
		ui.victoryDialogPrefab = VictoryDialog();
		ui.defeatDialogPrefab = DefeatDialog();
		ui.tooltipPrefab = UiPrefabs.Tooltip();
		ui.paintingPricePrefab = Kit.UiPrefab("PaintingPrice", 120, 30).Add<PaintingPrice>();
		// The price background blinks through four frames, PriceBlink0 to PriceBlink3.
		ui.paintingPricePrefab.background = Kit.Image("PriceBackground", ui.paintingPricePrefab.transform).Add<AnimatedImage>();
		ui.paintingPricePrefab.background.frames = Kit.Sprites("PriceBlink", 4);
		ui.paintingPricePrefab.label = Kit.Label("PathPrice", ui.paintingPricePrefab.transform);
		// The penalty label prefab is a bare object holding a background image and a text, with no
		// component of its own.
		RectTransform priceLabel = Kit.UiPrefab("PriceLabel", 80, 24);
		Kit.Image("Background", priceLabel);
		Kit.Label("Text", priceLabel);
		ui.penaltyLabelPrefab = priceLabel.gameObject;
		ui.moneyChangeLabelPrefab = Kit.UiPrefab("MoneyChange", 100, 24).Add<Text>().gameObject;

		ui.progressPassedSprite = Kit.Sprite("ProgressPassed");
		ui.progressFailedSprite = Kit.Sprite("ProgressFailed");
		ui.progressSprites = Kit.Sprites("Progress", 5).ToArray();
		// Fills each public Sprite field of UIRoot that is still null with a blank sprite named
		// after the field; the null test keeps the progress sprites set above.
		foreach (var field in typeof(UIRoot).GetFields().Where(f => f.FieldType == typeof(Sprite) && f.GetValue(ui) == null))
			field.SetValue(ui, Kit.Sprite(field.Name));
		return ui;
	}

	static ToolBar Toolbar(Transform root)
	{
		// Full width and 120 high, centred at 960, 60; the two panels sit 660 to each side of its
		// centre.
		RectTransform rect = Kit.Ui("Toolbar", root, 960, 60, 1920, 120);
		var bar = rect.Add<ToolBar>();
		bar.leftPanel = Kit.Ui("LeftPanel", rect, -660, 0, 600, 100);
		bar.rightPanel = Kit.Ui("RightPanel", rect, 660, 0, 600, 100);
		// Left tools at x -250, -180, -110 and 0; Tool gives each a tooltip and a hotkey.
		bar.controlButton = Tool("ControlButton", bar.leftPanel, bar, "ControlButtonClick", Settings.KeyBinding.ControlMode, -250);
		bar.buildButton = Tool("BuildButton", bar.leftPanel, bar, "BuildButtonClick", Settings.KeyBinding.BuildMode, -180);
		bar.destroyButton = Tool("DestroyButton", bar.leftPanel, bar, "DestroyButtonClick", Settings.KeyBinding.DemolitionMode, -110);
		bar.addTratinButton = Tool("AddTrainButton", bar.leftPanel, bar, "AddTrainButtonClick", Settings.KeyBinding.AddTrain, 0);
		bar.trainPricePanel = Kit.Ui("TrainPricePanel", bar.leftPanel, 120, 0);
		bar.trainPriceLabel = new List<Text> { Kit.Label("TrainPrice", bar.trainPricePanel) };

		bar.moneyPanel = Kit.Ui("MoneyPanel", bar.rightPanel, -200, 20, 160, 30);
		bar.moneyHightlightImage = Kit.Image("MoneyHighlight", bar.moneyPanel);
		bar.moneyLabel = new List<Text> { Kit.Label("Money", bar.moneyPanel) };
		bar.recipePanel = Kit.Ui("Receipt", bar.rightPanel, -200, -20, 160, 30);
		bar.recipeLabel = Kit.Label("Bill", bar.recipePanel);
		bar.recipePanel.Add<ReciepPanel>();
		bar.reciepAnimator = bar.recipePanel.Add<Animator>();
		// The tax clip lasts 1.5 and calls OnTaxAnimationEnded at its end through an animation
		// event.
		bar.reciepAnimator.clips.Add(Kit.Animation("TaxAnimation", 1.5f, WrapMode.Once, "OnTaxAnimationEnded"));

		// Pause and resume share the spot at x -60 and the same Pause key.
		bar.pauseButton = Tool("PauseButton", bar.rightPanel, bar, "PauseButtonClick", Settings.KeyBinding.Pause, -60);
		bar.resumeButton = Tool("ResumeButton", bar.rightPanel, bar, "ResumeButtonClick", Settings.KeyBinding.Pause, -60);
		Tool("MenuButton", bar.rightPanel, bar, "MenuButtonClick", Settings.KeyBinding.Options, 250);
		// Whole steps from 0 to 2 give three positions, as many as the X1, X2 and X4 toggles set
		// below at x 0, 40 and 80.
		bar.speedSlider = Kit.Slider("Speed", bar.rightPanel, bar, "SpeedSliderValueChanged", 0, 2, true, 40, 30);
		bar.speedX1 = SpeedToggle("SpeedX1", bar, "SpeedX1ButtonClick", 0);
		bar.speedX2 = SpeedToggle("SpeedX2", bar, "SpeedX2ButtonClick", 40);
		bar.speedX4 = SpeedToggle("SpeedX4", bar, "SpeedX4ButtonClick", 80);
		// Continuous from 0 to 1, unlike the speed slider.
		bar.timeSlider = Kit.Slider("TimeSlider", bar.rightPanel, bar, "TimeSliderValueChanged", 0, 1, false, 100, -30);
		bar.timeSlider.Add<Tooltip>().text = "TimeSlider";
		bar.timeLabel = new List<Text> { Kit.Label("Date", bar.rightPanel, "", 100, -5) };
		bar.gauge = Kit.Ui("Gauge", rect, 900, 100, 80, 80).gameObject;
		bar.gaugeArrow = Kit.Ui("GaugeArrow", bar.gauge.transform);

		// Three objective panels hang from the UI root, not the toolbar, at x 1880 and y 700 - 60
		// * i: 640, 580 and 520.
		bar.bonusInfos = Enumerable.Range(1, 3).Select(i => {
			RectTransform panel = Kit.Ui("Objective" + i, root, 1880, 700 - 60 * i, 50, 50);
			var info = panel.Add<SideScreenBonusInfo>();
			info.image = Kit.Image("ObjectiveIcon" + i, panel);
			info.progress = Kit.Image("ObjectiveProgress" + i, panel);
			info.scalePanel = Kit.Ui("ObjectiveScale" + i, panel);
			info.label = Kit.Label("ObjectiveText" + i, panel, "", -150, 0);
			info.notifierBackground = Kit.Image("ObjectiveNewsPanel" + i, panel, -120, 0, 200, 40);
			info.notifierText = Kit.Label("ObjectiveNews" + i, info.notifierBackground.transform);
			info.bonusFailedBg = Kit.Sprite("BonusFailed");
			// Hovering a panel calls its OnPointerEnter and OnPointerExit by name.
			Kit.OnPointer(panel, EventTriggerType.PointerEnter, info, "OnPointerEnter");
			Kit.OnPointer(panel, EventTriggerType.PointerExit, info, "OnPointerExit");
			return info;
		}).ToList();
		return bar;
	}

	// A toolbar button with its tooltip and hotkey.
	static Button Tool(string name, Transform parent, ToolBar bar, string method, Settings.KeyBinding key, float x)
	{
		Button button = Kit.Button(name, parent, bar, method, null, x, 0);
		// The tooltip key is the button's own name, e.g. BuildButton.
		button.Add<Tooltip>().text = name;
		button.Add<Hotkey>().keyBind = new[] { key };
		return button;
	}

	// The speed toggles act on a click (their value is set back by the toolbar).
	static Toggle SpeedToggle(string name, ToolBar bar, string method, float x)
	{
		// Made with no target, so it has no value-changed listener; a PointerClick trigger calls
		// the toolbar method instead.
		Toggle toggle = Kit.Toggle(name, bar.rightPanel, null, null, x, 60);
		Kit.OnPointer(toggle, EventTriggerType.PointerClick, bar, method);
		return toggle;
	}

	// Sprites for each depot colour, in Depot.DepotColor order.
	static List<Sprite> ColourSprites(string name)
	{
		// Enum.GetNames lists names by enum value, so the list can be indexed by a DepotColor
		// value.
		return Enum.GetNames(typeof(Depot.DepotColor)).Select(colour => Kit.Sprite(name + colour)).ToList();
	}

	static TrainUI TrainUi()
	{
		RectTransform root = Kit.UiPrefab("TrainUI", 90, 30);
		var ui = root.Add<TrainUI>();
		ui.pauseButton = Kit.Button("TrainPause", root, ui, "PauseClick");
		ui.resumeButton = Kit.Button("TrainResume", root, ui, "ResumeClick", null, -30, 0);
		ui.reverseButton = Kit.Button("TrainReverse", root, ui, "ReverseClick", null, 30, 0);
		ui.rewardLabel = Kit.Label("TrainReward", root, "", 0, 25);
		// Every public List<Sprite> field of TrainUI gets one sprite per colour, named after the
		// field plus the colour.
		foreach (var field in typeof(TrainUI).GetFields().Where(f => f.FieldType == typeof(List<Sprite>)))
			field.SetValue(ui, ColourSprites(field.Name));
		return ui;
	}

	static CityUI CityUi()
	{
		RectTransform root = Kit.UiPrefab("CityUI", 60, 60);
		var ui = root.Add<CityUI>();
		ui.cityButton = Kit.Button("CityButton", root, ui, "IconClicked");
		// The notifier sits above the city button at (0, 40) and the countdown to its right at
		// (40, 40).
		ui.notifier = Kit.Ui("Notifier", root, 0, 40, 40, 40).gameObject;
		Kit.Image("Background", ui.notifier.transform);
		ui.notifierTarget = Kit.Button("NotifierButton", ui.notifier.transform, ui, "IconClicked");
		ui.notifierReward = Kit.Label("Reward", ui.notifier.transform, "", 0, 25);
		ui.countdown = Kit.Ui("Countdown", root, 40, 40, 40, 40).gameObject;
		ui.countdownTarget = Kit.Image("CountdownTarget", ui.countdown.transform);
		ui.countdownCounter = Kit.Image("CountdownCounter", ui.countdown.transform);
		// The counter animates five frames, Countdown0 to Countdown4.
		ui.countdownCounter.Add<AnimatedImage>().frames = Kit.Sprites("Countdown", 5);
		// Per colour: normal, over, pressed, then the same for colourblind mode.
		foreach (string colour in Enum.GetNames(typeof(Depot.DepotColor)))
			typeof(CityUI).GetField("buttonSprites" + colour).SetValue(ui, new[] { "", "Over", "Pressed", "CB", "CBOver", "CBPressed" }
				.Select(look => Kit.Sprite("City" + colour + look)).ToList());
		// The colour lists, like the button sprite lists above, follow DepotColor order through
		// ColourSprites.
		ui.notifierSprites = ColourSprites("Notifier");
		ui.notifierSpritesCB = ColourSprites("NotifierCB");
		ui.trainIconSprites = ColourSprites("TrainIcon");
		ui.trainIconSpritesCB = ColourSprites("TrainIconCB");
		return ui;
	}

	// A dialog prefab: a full-screen "Shader" and a window.
	static T Dialog<T>(string name, out RectTransform window) where T : Component
	{
		RectTransform root = Kit.UiPrefab(name);
		// A 60% black full-screen image behind the window, named Shader so MenuDialog can find it.
		Kit.Image("Shader", root, 0, 0, 1920, 1080).color = new Color(0, 0, 0, 0.6f);
		window = Kit.Ui(name + "Window", root, 0, 0, 600, 400);
		return root.Add<T>();
	}

	// A button with a localized caption.
	static Button Captioned(string name, Transform parent, UnityEngine.Object target, string method, string caption, float x, float y, out Text text)
	{
		// The caption is a Localize label keyed by caption, a child of the button; the out text
		// lets dialogs keep their button texts.
		Button button = Kit.Button(name, parent, target, method, null, x, y);
		text = Kit.Localized(name + "Text", button.transform, caption);
		return button;
	}

	static Button Captioned(string name, Transform parent, UnityEngine.Object target, string method, string caption, float x, float y)
	{
		Text text;
		// For buttons whose caption need not be kept.
		return Captioned(name, parent, target, method, caption, x, y, out text);
	}

	static MenuDialog MenuDialog()
	{
		RectTransform window;
		var dialog = Dialog<MenuDialog>("MenuDialog", out window);
		// Finds the image Dialog named Shader; the other dialogs do not keep it.
		dialog.shader = dialog.transform.FindChild("Shader").GetComponent<Image>();
		dialog.rootTransform = window;
		Kit.Localized("MenuTitle", window, "Menu", 0, 150);
		// Menu buttons are stacked 50 apart, from y 80 down to -70.
		Captioned("MenuContinue", window, dialog, "OnCloseButtonClick", "Continue", 0, 80);
		Captioned("MenuRestart", window, dialog, "OnRestartButtonClick", "Restart", 0, 30);
		Captioned("MenuSettings", window, dialog, "OnSettingsButtonClick", "Settings", 0, -20);
		Captioned("MenuQuit", window, dialog, "OnQuitButtonClick", "Quit", 0, -70);
		return dialog;
	}

	static ObjectivesDialog ObjectivesDialog()
	{
		RectTransform window;
		var dialog = Dialog<ObjectivesDialog>("ObjectivesDialog", out window);
		dialog.rootTransform = window;
		dialog.title = new List<Text> { Kit.Label("BriefingTitle", window, "", 0, 150) };
		Text begin;
		Captioned("Begin", window, dialog, "BeginButtonClick", "Begin", 0, -150, out begin);
		dialog.beginButtonText = new List<Text> { begin };
		// The briefing rows share the three-row layout of the victory results.
		ResultLines(window, "Briefing", out dialog.icon1, out dialog.text1, out dialog.icon2, out dialog.text2, out dialog.icon3, out dialog.text3);
		return dialog;
	}

	static VictoryDialog VictoryDialog()
	{
		RectTransform window;
		var dialog = Dialog<VictoryDialog>("VictoryDialog", out window);
		dialog.rootTransform = window;
		dialog.title = new List<Text> { Kit.Label("VictoryTitle", window, "", 0, 150) };
		Text finish;
		// Finish, restart and continue sit at x 150, 0 and -150 along y -150; only continueButton
		// is kept.
		Captioned("Finish", window, dialog, "FinishButtonClick", "Finish", 150, -150, out finish);
		dialog.finishButtonText = new List<Text> { finish };
		Captioned("VictoryRestart", window, dialog, "RestartButtonClick", "Restart", 0, -150);
		dialog.continueButton = Captioned("VictoryContinue", window, dialog, "ContinueButtonClick", "Continue", -150, -150);
		ResultLines(window, "Result", out dialog.icon1, out dialog.text1, out dialog.icon2, out dialog.text2, out dialog.icon3, out dialog.text3);
		return dialog;
	}

	static void ResultLines(Transform window, string name, out Image icon1, out List<Text> text1, out Image icon2, out List<Text> text2, out Image icon3, out List<Text> text3)
	{
		// Three rows 60 apart at y 80, 20 and -40, icons at x -250 and texts at 0, named by the
		// prefix plus the row number.
		icon1 = Kit.Image(name + "Icon1", window, -250, 80);
		text1 = new List<Text> { Kit.Label(name + "1", window, "", 0, 80) };
		icon2 = Kit.Image(name + "Icon2", window, -250, 20);
		text2 = new List<Text> { Kit.Label(name + "2", window, "", 0, 20) };
		icon3 = Kit.Image(name + "Icon3", window, -250, -40);
		text3 = new List<Text> { Kit.Label(name + "3", window, "", 0, -40) };
	}

	static DefeatDialog DefeatDialog()
	{
		RectTransform window;
		var dialog = Dialog<DefeatDialog>("DefeatDialog", out window);
		dialog.rootTransform = window;
		dialog.title = new List<Text> { Kit.Label("DefeatTitle", window, "", 0, 150) };
		dialog.message = new List<Text> { Kit.Label("DefeatMessage", window, "", 0, 50) };
		Button restart = Kit.Button("DefeatRestart", window, dialog, "RestartButtonClick", null, 100, -150);
		// The restart text is a plain label, not a localized caption, and is kept as
		// finishButtonText.
		dialog.finishButtonText = new List<Text> { Kit.Label("DefeatRestartText", restart.transform) };
		Captioned("DefeatExit", window, dialog, "ExitButtonClick", "Quit", -100, -150);
		return dialog;
	}
}
