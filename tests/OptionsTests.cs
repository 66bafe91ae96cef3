using static Run;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 7: the options dialog, opened from the menu and from the game's menu; each setting takes effect and is
// there in the next run.
public class OptionsTests : IDisposable
{
	// The settings go back to their defaults after each test (the tests share one prefs file).
	public void Dispose()
	{
		// xUnit makes a new instance for each test and calls this after it. AudioListener.volume
		// is reset apart from the settings, as the effects slider moves it in the menu.
		Settings.SoundVolume = 0.75f;
		Settings.MusicVolume = 0.35f;
		AudioListener.volume = 1f;
		Settings.ColorblindMode = false;
		Settings.InvertZoom = false;
		Settings.ScrollSpeed = 50f;
		Settings.SetKey(KeyCode.W, Settings.KeyBinding.BuildMode);
		Settings.SetResolution(1920, 1080, true);
		Settings.QualityLevel = 3;
		Settings.Language = Locale.Locales.English;
	}

	static string[] Sprites(string name)
	{
		// Only active objects are taken, and each must carry an Image.
		return Host.Objects.Where(go => go.activeInHierarchy && go.name == name).Select(go => go.GetComponent<Image>().sprite.name).ToArray();
	}

	// The menu, past its fade and the book's opening, with the options open.
	static Session MenuOptions()
	{
		Session session = Run.Scene("menu");
		// 150 frames pass for the fade and the book's opening.
		session.Do("step 150", "click Options");
		return session;
	}

	// A level (with no objectives to brief) past the camera's flight, with the options open from the game's menu.
	static Session LevelOptions(string level = "level_1_5")
	{
		Session session = Run.Level(level);
		// 50 frames for the camera's flight; Escape opens the game's menu, then 30 frames for the
		// dialog.
		session.Do("step 50", "key Escape", "click MenuSettings", "step 30");
		return session;
	}

	[Fact]
	public void TheOptionsOpenFromTheMenuAndFromTheGameAndClose()
	{
		Session session = MenuOptions();
		Assert.Equal(Locale.Settings, Text("SettingsLabel"));
		Assert.Equal(Settings.SoundVolume, GameObject.Find("EffectsVolume").GetComponent<Slider>().value);
		Assert.Equal("1920 x 1080", Text("ResolutionValue"));
		session.Do("click Close");
		Assert.Null(GameObject.Find("SettingsLabel"));
		Assert.Empty(Host.Errors);

		// In a level: the game waits and keys do nothing while they are open; Escape closes them too.
		session = LevelOptions();
		Assert.Equal(Locale.Settings, Text("SettingsLabel"));
		// The game's menu is hidden under the options.
		Assert.Null(GameObject.Find("MenuContinue"));
		Assert.True(The.Game.Paused);
		session.Do("key W");
		Assert.Equal(InteractionMode.PathControl, The.Game.InteractionMode);
		session.Do("click Close");
		Assert.Null(GameObject.Find("SettingsLabel"));
		Assert.False(The.Game.Paused);
		session.Do("key W");
		Assert.Equal(InteractionMode.RailPainting, The.Game.InteractionMode);
		// Escape alone closes the options, and the game runs again.
		session.Do("key Escape", "click MenuSettings", "key Escape");
		Assert.Null(GameObject.Find("SettingsLabel"));
		Assert.False(The.Game.Paused);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheVolumesSetTheMusicAndTheSounds()
	{
		Session session = MenuOptions();
		session.Do("set MusicVolume 0.6", "set EffectsVolume 0.2");
		AudioSource book = GameObject.Find("MenuController").GetComponent<AudioSource>();
		Assert.Equal("MenuMusic", book.clip.name);
		Assert.Equal(0.6f, book.volume);
		// In the menu, the effects volume sets the listener. In a level it sets CommonAudio's own
		// volume.
		Assert.Equal(0.2f, AudioListener.volume);
		session = LevelOptions();
		session.Do("set EffectsVolume 0.4", "click Close");
		Assert.Equal(0.4f, GameObject.Find("CommonAudio").GetComponent<AudioSource>().volume);
		// The next level starts with them.
		Run.Level("level_1_5");
		Assert.Equal(0.4f, GameObject.Find("CommonAudio").GetComponent<AudioSource>().volume);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ColourblindModeSwitchesTheTrainAndStationIcons()
	{
		// A station counting down to send its waiting train off, as the next one is due.
		Session session = Run.Level("level_1_2");
		session.Do("key Alpha4");
		// Up to 1500 frames at x4 for a countdown to start.
		Assert.True(Run.Until(() => GameObject.Find("Countdown") != null, 1500));
		CityUI station = Host.Objects.Select(go => go.GetComponent<CityUI>()).First(ui => ui != null && ui.countdown.activeSelf);
		string waiting = station.Departator.SheduledDestination.color.ToString();
		// The countdown icon is named after the colour of the waiting train's destination.
		Assert.Equal("TrainIcon" + waiting, station.countdownTarget.sprite.name);
		session.Do("key Escape", "click MenuSettings", "step 30", "click ColorblindMode");
		// Every CityButton sprite takes the CB suffix at once, before the dialog closes.
		Assert.All(Sprites("CityButton"), sprite => Assert.EndsWith("CB", sprite));
		Assert.All(Sprites("NotifierButton"), sprite => Assert.StartsWith("NotifierCB", sprite));
		// The train it sends off, and back.
		session.Do("click Close");
		Assert.True(Run.Until(() => GameObject.Find("TrainPause") != null, 400));
		string colour = The.Game.Trains.Single().Destination.color.ToString();
		Assert.Equal("trainNormalCB" + colour, Sprite("TrainPause"));
		session.Do("key Escape", "click MenuSettings", "click ColorblindMode");
		// Switched off again, the sprite names lose CB.
		Assert.Equal("trainNormal" + colour, Sprite("TrainPause"));
		Assert.All(Sprites("CityButton"), sprite => Assert.DoesNotContain("CB", sprite));
		Assert.Empty(Host.Errors);
	}

	// Every label of the scene that shows a Locale string shows it in that language.
	static void AllLocalized(Locale.Locales language)
	{
		var labels = Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Localize>()).Where(l => l != null).ToList();
		// The list must not be empty, so Assert.All cannot pass on no labels at all.
		Assert.NotEmpty(labels);
		// l.text is the key into the table; a key the table lacks throws.
		Assert.All(labels, l => Assert.Equal(Locale.translation[language][l.text], l.GetComponent<Text>().text));
	}

	// The tooltip shown when the mouse rests on the named element.
	static string Tooltip(Session session, string name)
	{
		// 40 frames for the tooltip to show. The mouse then goes back to the centre, so the next
		// tooltip starts fresh.
		session.Do("mouse " + name, "step 40");
		string tooltip = Text("TooltipText");
		session.Do("mouse 960 540");
		return tooltip;
	}

	[Fact]
	public void TheLanguageChangesEveryLocalizedLabelAndTooltip()
	{
		Session session = MenuOptions();
		session.Do("click LanguageNext");
		Assert.Equal("Русский", Text("LanguageValue"));
		AllLocalized(Locale.Locales.Russian);
		Assert.Equal(Locale.translation[Locale.Locales.Russian]["TooltipMenuButton"], Tooltip(session, "Options"));
		session.Do("click LanguagePrev");
		AllLocalized(Locale.Locales.English);
		Assert.Equal(Locale.translation[Locale.Locales.English]["TooltipMenuButton"], Tooltip(session, "Options"));
		// Spanish, three back: each toggle captioned with its own setting.
		session.Do("click LanguagePrev", "click LanguagePrev", "click LanguagePrev");
		Assert.Equal("Español", Text("LanguageValue"));
		Assert.Equal("Modo para daltónicos", Text("ColorblindModeLabel"));
		Assert.Equal("Pantalla completa", Text("FullscreenLabel"));
		// Three forward returns to English, so in the level one step forward gives Russian.
		session.Do("click LanguageNext", "click LanguageNext", "click LanguageNext");

		// In a level: the game's menu, the toolbar's tooltips, the months, the bill.
		session = LevelOptions();
		session.Do("click LanguageNext", "click Close", "key Escape", "step 30");
		AllLocalized(Locale.Locales.Russian);
		// The date shows the month's abbreviation in the chosen language.
		Assert.StartsWith("янв ", Text("Date"));
		Assert.StartsWith("Годовой налог: -$", Text("Bill"));
		session.Do("click MenuContinue", "step 30");
		// The tooltip ends with the bound key in brackets.
		Assert.Equal(Locale.translation[Locale.Locales.Russian]["TooltipBuildButton"] + " [W]", Tooltip(session, "BuildButton"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AReboundKeyWorksInTheLevels()
	{
		Session session = MenuOptions();
		session.Do("click BuildModeKey1");
		// KeyFieldActive means the field is waiting; the next key pressed binds it.
		Assert.Equal("KeyFieldActive", Sprite("BuildModeKey1"));
		session.Do("key B");
		Assert.Equal("B", Text("BuildModeValue1"));
		Assert.Equal("KeyField", Sprite("BuildModeKey1"));
		session.Do("click Close");

		session = Run.Level("level_1_5");
		session.Do("key W");
		// After the rebinding, W no longer switches the mode. Dispose binds W again.
		Assert.Equal(InteractionMode.PathControl, The.Game.InteractionMode);
		session.Do("key B");
		Assert.Equal(InteractionMode.RailPainting, The.Game.InteractionMode);
		session.Do("step 40");
		Assert.EndsWith("[B]", Tooltip(session, "BuildButton"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheZoomCanBeInvertedAndTheScreenEdgeScrollsAtTheSpeedSet()
	{
		Session session = Run.Level("level_1_5");
		Transform camera = Camera.main.transform;
		session.Do("step 50");
		float height = camera.position.y;
		session.Do("scroll 0.5");
		Assert.True(camera.position.y < height - 5); // the wheel forward: nearer
		height = camera.position.y;
		session.Do("key Escape", "click MenuSettings", "step 30", "click InvertZoom", "click Close", "scroll 0.1");
		Assert.True(camera.position.y > height + 1); // inverted: farther

		// The mouse at the left edge of the screen: the view moves left, at the scroll speed.
		float x = camera.position.x;
		// Four frames at the edge, then the mouse goes back to the centre to stop the scrolling.
		session.Do("mouse 0 540", "step 4", "mouse 960 540");
		float moved = x - camera.position.x;
		Assert.True(moved > 2);
		session.Do("key Escape", "click MenuSettings", "step 30", "set ScrollSpeed 100", "click Close");
		x = camera.position.x;
		session.Do("mouse 1919 540", "step 4", "mouse 960 540");
		// Going from 50 to 100 doubles the distance moved in the same four frames, compared to two
		// decimal places.
		Assert.Equal(2 * moved, camera.position.x - x, 2); // to the right, twice as fast
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ResolutionAndFullScreenTakeEffectOnApplyAndQualityAtOnce()
	{
		Session session = MenuOptions();
		session.Do("click ResolutionPrev", "click Fullscreen");
		Assert.Equal("1600 x 900", Text("ResolutionValue"));
		// The resolution and full screen are held until Apply: the width and the mode are
		// unchanged before it.
		Assert.Equal(1920, Screen.width);
		Assert.True(Screen.fullScreen);
		session.Do("click Apply");
		Assert.Equal(1600, Screen.width);
		Assert.Equal(900, Screen.height);
		Assert.False(Screen.fullScreen);

		session.Do("click QualityNext");
		Assert.Equal(Locale.QualityFantastic, Text("QualityValue"));
		// Next goes to 5, Fantastic; one more wraps round to 0, Fastest.
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		session.Do("click QualityNext");
		Assert.Equal(Locale.QualityFastest, Text("QualityValue"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheSettingsAndAClearedProgressAreThereInTheNextRun()
	{
		// Progress to clear: from a new player's book (cleared here first), a level won here (made short, to end
		// quickly) opens the next; Play starts from a copy of the prefs file the game wrote.
		MenuOptions().Do("click DeleteProgress", "click DeleteConfirm", "click Close");
		// Progress is cleared first, so this win is the only progress in the prefs file.
		Run.Win("level_1_2");
		string prefs = Run.CopyOfPrefs();

		// The first run shows level_1_3 open before it clears the progress and changes every
		// setting.
		string first = Run.Play(prefs, "", "step 200", "show", "click Options", "set EffectsVolume 0.3", "set MusicVolume 0.2",
			"click ColorblindMode", "click LanguageNext", "click InvertZoom", "set ScrollSpeed 80", "click BuildModeKey1", "key B",
			"click ResolutionPrev", "click Fullscreen", "click Apply", "click QualityNext", "click DeleteProgress", "click DeleteConfirm",
			"click Close");
		Assert.Contains("Level_1_3 -> level_1_3", first);

		// Both runs use one copy, so this run sees what the first wrote: level_1_3 locked and
		// every setting kept, in Russian.
		string next = Run.Play(prefs, "", "step 200", "click Options", "show", "load level_1_5", "step 60", "key B", "show");
		Assert.Contains("Locked_1_3 (locked)", next);
		Assert.Contains("SettingsLabel: Настройки", next);
		Assert.Contains("EffectsVolume = 0.3,", next);
		Assert.Contains("MusicVolume = 0.2,", next);
		Assert.Contains("ColorblindMode (on),", next);
		Assert.Contains("InvertZoom (on),", next);
		Assert.Contains("ScrollSpeed = 80,", next);
		Assert.Contains("BuildModeValue1: B\n", next);
		Assert.Contains("ResolutionValue: 1600 x 900\n", next);
		Assert.Contains("Fullscreen,", next);
		Assert.Contains("QualityValue: " + Locale.translation[Locale.Locales.Russian]["QualityFantastic"] + "\n", next);
		// The city icon at 1,11 is in its colorblind form.
		Assert.Contains("CityButton@1,11 [CityNavyCB]", next);
		Assert.Contains("BuildButton (off)", next);
		File.Delete(prefs);
	}
}
