/*
 * Holds the game's player options, its saved level progress and the running of a single level.
 * Settings reads and writes options through SteamPlayerPrefs and raises events after volume or
 * colorblind mode change. Storage loads progress into memory on StartSession, lets callers read
 * and mark levels, and writes it back as Base64 binary on Save or EndSession. Game drives a level:
 * Awake builds its world and applies the scene's LevelSettings method, Update advances time, taxes
 * and train scheduling, and the End methods show a single ending dialog. BaikonurLevel hooks into
 * Game to send timed special trains and hold back victory until its rocket animation ends, and
 * Utils offers colour, cursor and input helpers.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System;
using System.Reflection;

/// <summary>
/// Static accessors over SteamPlayerPrefs; every getter reads storage on each call, so nothing is
/// cached and a getter's default applies until a value is written.
/// </summary>
public class Settings {

	/// <summary>
	/// The order must match the rows of defaultKeys, because DefaultKey indexes that table by the
	/// enum's integer value.
	/// </summary>
	public enum KeyBinding { ControlMode, BuildMode, DemolitionMode, AddTrain, Pause, SpeedUp, SpeedDown, NormalSpeed, DoubleSpeed, QuadSpeed, Options }
	
	/// <summary>
	/// These three events fire after the new value has been stored, so a handler that reads the
	/// property sees the new value.
	/// </summary>
	public static event System.Action SoundVolumeChanged;
	public static event System.Action MusicVolumeChanged;
	public static event System.Action ColorblindModeChanged;
	
	private const string PrefsMusicVolume = "MusicVolume";
	private const string PrefsSoundVolume = "SoundVolume";
	private const string PrefsColorblindMode = "ColorblindMode";
	private const string PrefsResolutionX = "ResolutionX";
	private const string PrefsResolutionY = "ResolutionY";
	private const string PrefsFullScreen = "FullScreen";
	private const string PrefsQualityLevel = "QualityLevel";
	private const string PrefsInvertZoom = "InvertZoom";
	private const string PrefsScrollSpeed = "ScrollSpeed";
	/// <summary>
	/// Filled with the binding name and the primary flag; for example, Pause with primary true
	/// gives "Key-Pause-True".
	/// </summary>
	private const string PrefsKeyBind = "Key-{0}-{1}";
	private const string PrefsLanguage = "Language";
	
	/// <summary>
	/// One row for each KeyBinding in enum order. Column 0 is the primary key and column 1 the
	/// secondary, so Pause gives Space or Keypad5.
	/// </summary>
	private static KeyCode[,] defaultKeys = new KeyCode[,] {
		{ KeyCode.Q, KeyCode.Keypad7 }, 
		{ KeyCode.W, KeyCode.Keypad8 },
		{ KeyCode.E, KeyCode.Keypad9 },
		{ KeyCode.R, KeyCode.KeypadPlus },
		{ KeyCode.Space, KeyCode.Keypad5 },
		{ KeyCode.Equals, KeyCode.Keypad6 },
		{ KeyCode.Minus, KeyCode.Keypad4 },
		{ KeyCode.Alpha1, KeyCode.Keypad1 },
		{ KeyCode.Alpha2, KeyCode.Keypad2 },
		{ KeyCode.Alpha4, KeyCode.Keypad3 },
		{ KeyCode.Escape, KeyCode.F10 }
	};
	
	/// <summary>
	/// Runs before Settings is first used. It applies the stored resolution, then assigns Language
	/// to itself so the setter stores it, sets Locale.Current and fires the locale change.
	/// </summary>
	static Settings() { 
		Settings.SetResolution (Settings.ResolutionX, Settings.ResolutionY, Settings.Fullscreen);
		Language = Language;
	}

	public static Locale.Locales Language {
		get {
			// With no stored choice the default locale is returned without being saved; the static
			// constructor's self-assignment is what stores it.
			return SteamPlayerPrefs.HasKey(PrefsLanguage) ? (Locale.Locales) SteamPlayerPrefs.GetInt(PrefsLanguage, 0) : SteamPlayerPrefs.GetDefaultLocale();
		}
		set {
			SteamPlayerPrefs.SetInt(PrefsLanguage, (int) value);
			Locale.Current = value;
			Localize.FireLocaleChanged();
		}
	}
	
	public static float SoundVolume {
		get { return SteamPlayerPrefs.GetFloat(PrefsSoundVolume, 0.75f); }
		set { 
			SteamPlayerPrefs.SetFloat(PrefsSoundVolume, value);
			if (SoundVolumeChanged != null)
				SoundVolumeChanged();
		}
	}

	public static float MusicVolume {
		get { return SteamPlayerPrefs.GetFloat(PrefsMusicVolume, 0.35f); }
		set { 
			SteamPlayerPrefs.SetFloat(PrefsMusicVolume, value);
			if (MusicVolumeChanged != null)
				MusicVolumeChanged();
		}
	}
	
	public static bool ColorblindMode {
		get { return SteamPlayerPrefs.GetInt(PrefsColorblindMode, 0) == 1; }
		set {
			SteamPlayerPrefs.SetInt(PrefsColorblindMode, value ? 1 : 0);
			if (ColorblindModeChanged != null)
				ColorblindModeChanged();
		}
	}
	
	public static bool InvertZoom {
		get { return SteamPlayerPrefs.GetInt(PrefsInvertZoom, 0) == 1; }
		set { SteamPlayerPrefs.SetInt(PrefsInvertZoom, value ? 1 : 0); }
	}
	
	/// <summary>
	/// A zero width or height means use the stored value. A pair not found among Resolutions is
	/// replaced by the last one listed, with fullscreen forced on. On a first start nothing is
	/// stored, so both read 0, no mode is 0 wide, and the last listed mode is used. The chosen mode
	/// is stored and then applied, and the return value says whether the requested pair was found.
	/// </summary>
	public static bool SetResolution(int width = 0, int height = 0, bool fullscreen = true) {
		int resultWidth = width == 0 ? ResolutionX : width;
		int resultHeight = height == 0 ? ResolutionY : height;
		
		bool resolutionFound = false;
		var resolutions = Resolutions;
		foreach (var res in resolutions) {
			if (res.width == resultWidth && res.height == resultHeight) {
				resolutionFound = true;
				break;
			}
		}
		if (!resolutionFound) {
			var resultResolution = resolutions.Last();
			resultWidth = resultResolution.width;
			resultHeight = resultResolution.height;
			fullscreen = true;
		}
		
		SteamPlayerPrefs.TryToReinitializeIfNeeded();
		SteamPlayerPrefs.SetInt(PrefsResolutionX, resultWidth);
		SteamPlayerPrefs.SetInt(PrefsResolutionY, resultHeight);
		SteamPlayerPrefs.SetInt(PrefsFullScreen, fullscreen ? 1 : 0);
		Screen.SetResolution(resultWidth, resultHeight, fullscreen);
		
		return resolutionFound;
	}
	
	/// <summary>
	/// Reads 0 until SetResolution has stored a value, and SetResolution reads 0 as "use the stored
	/// one".
	/// </summary>
	public static int ResolutionX {
		get { return SteamPlayerPrefs.GetInt(PrefsResolutionX, 0); }
	}
	
	public static int ResolutionY {
		get { return SteamPlayerPrefs.GetInt(PrefsResolutionY, 0); }
	}
	
	/// <summary>
	/// Defaults to fullscreen when nothing is stored.
	/// </summary>
	public static bool Fullscreen {
		get { return SteamPlayerPrefs.GetInt(PrefsFullScreen, 1) == 1; }
	}
	
	/// <summary>
	/// The setter applies the level to QualitySettings and then stores it; the getter only reports
	/// and does not change QualitySettings.
	/// </summary>
	public static int QualityLevel {
		get { return SteamPlayerPrefs.GetInt(PrefsQualityLevel, 3); }
		set {
			QualitySettings.SetQualityLevel(value);
			SteamPlayerPrefs.SetInt(PrefsQualityLevel, value);
		}
	}
	
	/// <summary>
	/// Drops modes narrower than 800 pixels, so SetResolution's fallback takes the last of the
	/// remaining modes.
	/// </summary>
	public static IEnumerable<Resolution> Resolutions {
		get { return Screen.resolutions.Where(r => r.width >= 800); }
	}
	
	/// <summary>
	/// An unset binding falls back to the built-in default, so an unchanged binding needs nothing
	/// stored.
	/// </summary>
	public static KeyCode GetKey(KeyBinding bind, bool primary = true) {
		return (KeyCode) SteamPlayerPrefs.GetInt(string.Format(PrefsKeyBind, bind, primary), (int) DefaultKey(bind, primary));
	}

	public static void SetKey(KeyCode key, KeyBinding bind, bool primary = true) {
		SteamPlayerPrefs.SetInt(string.Format(PrefsKeyBind, bind, primary), (int) key);
	}
	
	/// <summary>
	/// Defaults to 50.
	/// </summary>
	public static float ScrollSpeed {
		get { return SteamPlayerPrefs.GetFloat(PrefsScrollSpeed, 50); }
		set { SteamPlayerPrefs.SetFloat(PrefsScrollSpeed, value); }
	}
	
	private static KeyCode DefaultKey(KeyBinding bind, bool primary) {
		return defaultKeys[(int) bind, primary ? 0 : 1];
	}

}

/// <summary>
/// Level progress in memory, as a list of seasons that each hold a list of LevelData. _levels is
/// null until StartSession and again after EndSession, and the accessors below use it without a
/// check, so they need an open session.
/// </summary>
public static class Storage {
	
	/// <summary>
	/// Progress and unlock links for one level; a season or level index of -1 means no link.
	/// </summary>
	public class LevelData {
		
		public bool available = false;
		public bool passed = false;
		public bool sandbox = false;
		
		/// <summary>
		/// The level this one unlocks when passed, as a season index then a level index. The
		/// default (0, 5, 1, 0) on the fifth level of season 0 opens that season's sandbox entry
		/// and the first level of season 1.
		/// </summary>
		public int opensSeason = -1;
		public int opensLevel = -1;
		public int opensAnotherSeason = -1;
		public int opensAnotherLevel = -1;
		
		public int score = 0;
		public bool newScore = false;
		
		/// <summary>
		/// Both sets are saved and loaded independently, each as a run of strings.
		/// </summary>
		public HashSet <string> bonusesPassed = new HashSet<string> ();
		public HashSet <string> newBonusesPassed = new HashSet<string> ();

		public LevelData (int opensSeason = -1, int opensLevel = -1, int opensAnotherSeason = -1, int opensAnotherLevel = -1, bool available = false, bool sandbox = false)
		{
			this.opensLevel = opensLevel;
			this.opensSeason = opensSeason;
			this.opensAnotherLevel = opensAnotherLevel;
			this.opensAnotherSeason = opensAnotherSeason;
			this.available = available;
			this.sandbox = sandbox;
		}
		
		/// <summary>
		/// Marks this level passed and makes each linked level available. It writes into
		/// Storage._levels, so a session must be open.
		/// </summary>
		public void OpenLevel() {
			if (opensSeason >= 0 && opensLevel >= 0)
				Storage._levels[opensSeason][opensLevel].available = true;
			if (opensAnotherSeason >= 0 && opensAnotherLevel >= 0)
				Storage._levels[opensAnotherSeason][opensAnotherLevel].available = true;
			
			passed = true;
		}
	}
	
	private const string LevelsStorage = "storage.levels";
	
	private static List <List <LevelData>> _levels;
	
	/// <summary>
	/// Four seasons of six entries each: five levels, each unlocking the next, then a sandbox entry
	/// that opens nothing. The fifth level of each of the first three seasons also opens the first
	/// level of the next season. Only the first level of season 0 starts available.
	/// </summary>
	private static List <List <LevelData>> DefaultLevels { get { return new List <List <LevelData>> {
		new List <LevelData> {
			new LevelData(0, 1, -1, -1, true),
			new LevelData(0, 2, -1, -1, false),
			new LevelData(0, 3, -1, -1, false),
			new LevelData(0, 4, -1, -1, false),
			new LevelData(0, 5, 1, 0, false),
			new LevelData(sandbox : true), // sandbox mode
		},
		
		new List <LevelData> {
			new LevelData(1, 1),
			new LevelData(1, 2),
			new LevelData(1, 3),
			new LevelData(1, 4),
			new LevelData(1, 5, 2, 0),
			new LevelData(sandbox : true), // sandbox mode
		},
		
		new List <LevelData> {
			new LevelData(2, 1),
			new LevelData(2, 2),
			new LevelData(2, 3),
			new LevelData(2, 4),
			new LevelData(2, 5, 3, 0),
			new LevelData(sandbox : true), // sandbox mode
		},
		
		new List <LevelData> {
			new LevelData(3, 1),
			new LevelData(3, 2),
			new LevelData(3, 3),
			new LevelData(3, 4),
			new LevelData(3, 5),
			new LevelData(sandbox : true)	 // sandbox mode
		}
	}; } } // fresh each time: playing must not change the defaults that a reset goes back to
	
	/// <summary>
	/// Every entry is available from the start; this list is built once and StartSession hands it
	/// out unchanged in demo mode.
	/// </summary>
	private static readonly List <List <LevelData>> DemoLevels = new List <List <LevelData>> {
		new List <LevelData> {
			new LevelData(0, 1, -1, -1, true),
			new LevelData(0, 2, -1, -1, true),
			new LevelData(0, 3, -1, -1, true),
			new LevelData(0, 4, -1, -1, true),
			new LevelData(0, 5, 1, 0, true),
			new LevelData(available : true, sandbox : true),
		},
		
		new List <LevelData> {
			new LevelData(1, 1, -1, -1, true),
			new LevelData(1, 2, -1, -1, true),
			new LevelData(1, 3, -1, -1, true),
			new LevelData(1, 4, -1, -1, true),
			new LevelData(1, 5, 2, 0, true),
			new LevelData(available : true, sandbox : true),
		},
		
		new List <LevelData> {
			new LevelData(2, 1, -1, -1, true),
			new LevelData(2, 2, -1, -1, true),
			new LevelData(2, 3, -1, -1, true),
			new LevelData(2, 4, -1, -1, true),
			new LevelData(2, 5, -1, -1, true),
			new LevelData(available : true, sandbox : true),
		},
		
		new List <LevelData> {
			new LevelData(3, 1, -1, -1, true),
			new LevelData(3, 2, -1, -1, true),
			new LevelData(3, 3, -1, -1, true),
			new LevelData(3, 4, -1, -1, true),
			new LevelData(3, 5, -1, -1, true),
			new LevelData(available : true, sandbox : true),
		}
	};
	
	public static List <List <LevelData>> Levels { 
		get { return _levels; }
	}
	
	/// <summary>
	/// Loads progress once per session; a second call does nothing while _levels is set.
	/// </summary>
	public static void StartSession() {
		SteamPlayerPrefs.TryToReinitializeIfNeeded();
		
		if (_levels != null)
			return;

		string[] args = Environment.GetCommandLineArgs();
		
		if (args != null) {
			// The demo layout replaces saved progress entirely, and nothing is read from storage.
			if (args.Contains("--demo")) {
				_levels = DemoLevels;
				return;
			}
			// --lowres sets a 1024 by 768 window, and loading then continues.
			if (args.Contains("--lowres")) {
				Settings.SetResolution(1024, 768, false);
			}
		}
		
		
		// An empty string means no save exists, so fresh defaults are used.
		string savedLevels = SteamPlayerPrefs.GetString(LevelsStorage, string.Empty);

		if (savedLevels == string.Empty) {
			_levels = DefaultLevels;
		} else {
			byte [] data = Convert.FromBase64String(savedLevels);
			using (var stream = new MemoryStream(data)) {
				using (var reader = new BinaryReader(stream)) {
					_levels = new List<List<LevelData>>();
				
					// Save writes a leading false, then a version int, then a true that opens each
					// season and a true that opens each level, with a false ending each bonus set,
					// each season's level run and the season list. A leading true marks an
					// unversioned layout in which that true already opens the first season, so
					// storageVersion stays 0 and the score fields are absent.
					bool madeCompetibleWithDemoVersion = reader.ReadBoolean();
					int storageVersion = 0;
					
					if (!madeCompetibleWithDemoVersion) {
						storageVersion = reader.ReadInt32(); // storage version
						madeCompetibleWithDemoVersion = reader.ReadBoolean();
					}
				
					// Loops while a season marker is true; the inner loop reads levels until it
					// reaches a false marker.
					while (madeCompetibleWithDemoVersion) {
						var season = new List<LevelData>();
						while (reader.ReadBoolean()) {
							var level = new LevelData {
								available = reader.ReadBoolean(),
								passed = reader.ReadBoolean(),
								sandbox = reader.ReadBoolean(),
								
								opensSeason = reader.ReadInt32(),
								opensLevel = reader.ReadInt32(),
								opensAnotherSeason = reader.ReadInt32(),
								opensAnotherLevel = reader.ReadInt32()
							};
							
							// Version 0 data has no score fields, so score and newScore keep their
							// defaults.
							if (storageVersion >= 1) {
								level.score = reader.ReadInt32();
								level.newScore = reader.ReadBoolean();
							}
							
							while (reader.ReadBoolean())
								level.bonusesPassed.Add(reader.ReadString());
							while (reader.ReadBoolean())
								level.newBonusesPassed.Add(reader.ReadString());
							
							season.Add(level);
						}
						_levels.Add(season);
						madeCompetibleWithDemoVersion = reader.ReadBoolean();
					}
				}
			}
			
			// Seasons missing from the save are filled from the defaults. Any season whose level
			// count differs from the default is replaced whole and loses its progress; a save with
			// three seasons gets a fresh season 3.
			while (_levels.Count < DefaultLevels.Count)
				_levels.Add(DefaultLevels[_levels.Count]);
			for (int i = 0; i < _levels.Count; i++) {
				if (_levels[i].Count != DefaultLevels[i].Count)
					_levels[i] = DefaultLevels[i];
			}
			
			// If the very first level links to no level, all progress is replaced by defaults, and
			// the second level of season 0 is also made available.
			if (_levels[0][0].opensLevel == -1) {
				_levels = DefaultLevels;
				_levels[0][1].available = true;
			}
			
			// The first level of seasons 1 to 3 is opened when the fifth level of the season
			// before it is passed, whatever its stored flag says.
			if (_levels[0][4].passed) _levels[1][0].available = true;
			if (_levels[1][4].passed) _levels[2][0].available = true;
			if (_levels[2][4].passed) _levels[3][0].available = true;
		}
	}

	/// <summary>
	/// Without an open session there is nothing to write. The output is Base64 so that it fits in a
	/// string pref.
	/// </summary>
	public static void Save() {
		if (_levels == null)
			return;
		
		using (var stream = new MemoryStream()) {
			using (var writer = new BinaryWriter(stream)) {
				// A false here tells the reader that a version int follows.
				writer.Write(false); // make compatible with demo
				writer.Write(1); // storage version
				
				foreach (var season in _levels) {
					writer.Write(true);
					foreach (var level in season) {
						writer.Write(true);
						
						writer.Write(level.available);
						writer.Write(level.passed);
						writer.Write(level.sandbox);
						
						writer.Write(level.opensSeason);
						writer.Write(level.opensLevel);
						writer.Write(level.opensAnotherSeason);
						writer.Write(level.opensAnotherLevel);
						
						// Score fields are written for every level; StartSession reads them only
						// when the version is at least 1.
						writer.Write(level.score);
						writer.Write(level.newScore);

						foreach (var passed in level.bonusesPassed) {
							writer.Write(true);
							writer.Write(passed);
						}
						writer.Write(false);
						
						foreach (var newPassed in level.newBonusesPassed) {
							writer.Write(true);
							writer.Write(newPassed);
						}
						writer.Write(false);
					}
					writer.Write(false);
				}
				writer.Write(false);
				
				var data = Convert.ToBase64String(stream.GetBuffer());
				SteamPlayerPrefs.SetString(LevelsStorage, data);
			}
		}
	}
	
	/// <summary>
	/// Saves, then drops progress from memory, so the next StartSession reloads it from storage.
	/// </summary>
	public static void EndSession() {
		SteamPlayerPrefs.TryToReinitializeIfNeeded();
		
		Save();
		_levels = null;
	}
	
	public static int SeasonsCount() {
		return _levels.Count;
	}
	
	public static int LevelsCount(int season) {
		return _levels[season].Count;
	}
	
	public static LevelData GetLevel(int season, int level) {
		return _levels[season][level];
	}
	
	/// <summary>
	/// Replaces progress with fresh defaults and saves at once; the session stays open with the new
	/// data.
	/// </summary>
	public static void ResetPropgress() {
		_levels = DefaultLevels;
		Save();
	}
}

public class Utils {
	
	/// <summary>
	/// Sets the material colour on this object and, by default, on every descendant; any object
	/// that has a ParticleSystem keeps its colour. In Unity, reading renderer.material gives the
	/// object its own material instance.
	/// </summary>
	public static void ChangeColor(GameObject gameObject, Color color, bool recursive = true) {
		if (gameObject.renderer != null && gameObject.GetComponent<ParticleSystem>() == null)
			gameObject.renderer.material.color = color;
		
		if (recursive)
			foreach (Transform child in gameObject.transform)
				ChangeColor(child.gameObject, color, recursive);
	}
	
	/// <summary>
	/// Takes a position whose y is measured from the top of the screen, as MousePos gives it, and
	/// flips y back to Unity's bottom-up screen space before casting the ray from the main camera.
	/// </summary>
	public static Ray GetRayFromCursor(Vector2 cursorPosition) {
		
		Vector3 convertedCursorPosition = new Vector3(cursorPosition.x, Screen.height - cursorPosition.y, 0);
		return Camera.main.ScreenPointToRay(convertedCursorPosition);
	}
	
	/// <summary>
	/// Intersects the cursor ray with the horizontal plane at railsSurfaceHeight, and returns
	/// Vector3.zero when the ray does not hit that plane.
	/// </summary>
	public static Vector3 GetPointUnderCursor(Vector2 cursorPosition) {
		Ray ray = GetRayFromCursor(cursorPosition);
		
		Plane plane = new Plane(Vector3.up, new Vector3(0, The.Game.Config.railsSurfaceHeight, 0));
		
		float distanceToPoint;
		if (plane.Raycast(ray, out distanceToPoint)) {
			return ray.GetPoint(distanceToPoint);
		}
		
		return Vector3.zero;
	}
	
	/// <summary>
	/// Fisher–Yates shuffle in place. The integer Random.Range excludes its upper bound, so each
	/// step swaps position i with a random index from i to Count-1, which may be i itself.
	/// </summary>
	public static void ShuffleArray<T>(IList<T> array) {
		for (int i = 0; i < array.Count; ++i) {
			int randomIndex = UnityEngine.Random.Range(i, array.Count);
			T temp = array[i];
			array[i] = array[randomIndex];
			array[randomIndex] = temp;
		}
	}
	
	/// <summary>
	/// Unpacks 0xAARRGGBB; for example, 0x80FF8000 gives r 255, g 128, b 0 and a 128.
	/// </summary>
	public static Color32 ARGBToColor32(uint color) {
		return new Color32((byte) ((color >> 16) & 0xFF),
		                   (byte) ((color >> 8)  & 0xFF),
		                   (byte) ((color >> 0)  & 0xFF),
		                   (byte) ((color >> 24)  & 0xFF));
	}
	
	/// <summary>
	/// Takes 0xRRGGBB with full alpha and ignores bits above 24; 0x3366CC gives r 51, g 102, b 204.
	/// The Color32 converts implicitly to the returned Color.
	/// </summary>
	public static Color RGBToColor32(int color) {
		return new Color32(
					       (byte) ((color >>  16) & 0xFF), 
		                   (byte) ((color >>  8) & 0xFF), 
		                   (byte) ((color >>  0) & 0xFF), 
						   0xFF);
	}
	
	/// <summary>
	/// Mouse position with y flipped to count from the top of the screen, which is the form
	/// GetRayFromCursor expects.
	/// </summary>
	public static Vector3 MousePos {
		get { 
			Vector3 mp = Input.mousePosition;
			mp.y = Screen.height - mp.y;
			return mp;
		}
	}
	
	/// <summary>
	/// 1 while the right mouse button is held, otherwise 0.
	/// </summary>
	public static int MouseButton {
		get {
			return Input.GetMouseButton(1) ? 1 : 0;
		}
	}
	
	/// <summary>
	/// Checks every KeyCode value on each enumeration and yields those released this frame. It runs
	/// lazily, so it must be enumerated within the frame in question.
	/// </summary>
	public static IEnumerable<KeyCode> KeysUp() {
		foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode))) {
			if (Input.GetKeyUp(key))
				yield return key;
		}
	}
}

/// <summary>
/// Sends each SpecialTrainInfo train once when level time reaches it, advances a rocket animation
/// as those trains arrive, and ends the level in victory after the final launch.
/// </summary>
public class BaikonurLevel : MonoBehaviour {
	
	[Serializable]
	public class SpecialTrainInfo {
		/// <summary>
		/// Level seconds from the start at which the train is sent.
		/// </summary>
		public float time;
		public Departator departator;
		public Depot destination;
		public int typeIndex;
		public List <VagonType> vagonsType;
		public float reward;
		/// <summary>
		/// Set once the train is created, so each entry spawns at most one train.
		/// </summary>
		[HideInInspector]
		public bool scheduled = false;
	}
	
	public List <SpecialTrainInfo> specialTrains;
	
	public GameObject rocket;
	public AudioSource rocketSoundSource;
	public AudioClip rocketSound;
	public ParticleSystem particles;
	
	public CellAligned startPoint;
	public OutOfScreenTrainLimiter notifier;
	
	/// <summary>
	/// Number of special trains that have arrived; it also picks the stage animation name.
	/// </summary>
	private int _recievedCount = 0;
	private bool _allowWin = false;

	/// <summary>
	/// PreventVictory stops Game's time-limit victory, so this level ends only through the rocket.
	/// </summary>
	void Start () {
		The.Game.TrainRecieved += OnTrainRecieved;
		The.Game.PreventVictory = true;
	}
	
	void Update() {
		
		// Nothing is spawned and the level cannot end while paused or in free play.
		if (The.Game.Paused || The.Game.FreePlay)
			return;
		
		// Tracks the launch year nearest the current year for the notifier; with startYear 1830
		// and yearLength 60, a time of 300 gives 1835.
		float nextLaunchYear = 0f;
		foreach (var info in specialTrains) {
			float launchYear = The.Game.Config.startYear + info.time / The.Game.Config.yearLength;
			if (Mathf.Abs(The.Game.Year - launchYear) < Mathf.Abs(The.Game.Year - nextLaunchYear))
				nextLaunchYear = launchYear;
			if (!info.scheduled && The.Game.LevelTime >= info.time) {
				info.scheduled = true;
				var obj = TrainFactory.Create(info.typeIndex);
				Train train = obj.GetComponent<Train>();
				// specialTrainId 1 makes OnTrainRecieved count this train's arrival.
				train.descriptor = new Departator.DepartureDescriptor { 
					destination = info.destination,
					typeIndex = info.typeIndex,
					vagonTypes = info.vagonsType,
					reward = info.reward,
					rewardPart = 1,
					specialTrainId = 1
				};
				// The locomotive heads its own vagon chain: each vagon is linked behind the
				// previous one and pointed at the locomotive.
				train.Train = train;
				Vagon previousVagon = train;
				foreach (var vagonType in info.vagonsType) {
					var vagonObj = VagonFactory.Create(vagonType);
					var vagon = vagonObj.GetComponent<Vagon>();
					vagon.LinkToVagon(previousVagon);
					previousVagon = vagon;
					vagon.Train = train;
				}
				// Placed on the first cell covered by startPoint, on the path toward that cell's
				// northern neighbour, and then given the next train index.
				Cell startCell =  The.Game.World.GetAffectedCells(startPoint.gameObject).First();
				train.PutOnRails(startCell.GetPath(startCell.GetSibling(Dir.N)));
				train.index = The.Game.TrainIndex;
				++The.Game.TrainIndex;
			}
		}
		
		notifier.nextTrainYear = nextLaunchYear;
		
		// Victory comes only after the final arrival has started the last stage and that animation
		// has finished playing.
		if (_allowWin && !rocket.animation.isPlaying)
			The.Game.EndWithVictory(false);
	}

	/// <summary>
	/// Arrivals with specialTrainId 0 are ignored. Each special arrival plays "stage" plus the new
	/// count, so the second plays "stage2". The last one instead resets speed to 1, starts the
	/// sound and particles, plays its stage three seconds later and only then allows the win.
	/// </summary>
	void OnTrainRecieved (bool advanced, GameObject depot, int specialTrainId)
	{
		if (specialTrainId != 0) { // helper station always recieve only 1 train
			++_recievedCount;
			if (_recievedCount == specialTrains.Count) {
				The.Game.SpeedMultiplier = 1;
				rocketSoundSource.PlayOneShot(rocketSound);
				particles.gameObject.SetActive(true);
				Tweener.Delay(3, t => {
					rocket.animation.Play("stage" + _recievedCount);
					_allowWin = true;
				});
				SteamStats.RocketLaunched();
			} else {
				rocket.animation.Play("stage" + _recievedCount);
			}
		}
	}
}


// The level: sets it going with its LevelSettings, runs its clock, taxes, trains and rails, and ends it.
public class Game : MonoBehaviour {

	/// <summary>
	/// Tuning values set in the inspector and read by other objects through Config.
	/// </summary>
	[Serializable]
	public class GameConfig {
		public float cellSize = 2.5f;
		public float railsSurfaceHeight = 0f;
		public int worldWidth = 32;
		public int worldHeight = 20;
		public float startYear = 1830f;
		public float yearLength = 60f; // level seconds a year
		public float levelLength = 600f;
		public float startMoney = 20000f;
		public float railCost = 200f;
		public float railRefund = 100f;
		public float railTax = 20f; // a year, for every rail piece
		public float penaltyDepot = 0.004f; // part of the reward lost a level second while waiting
		public float penaltyMoving = 0.002f; // ... while on the way
		public float trainInterval = 20f; // level seconds between scheduled trains
		public float advancedTrainPrice = 3000f;
		public bool startOnPause = false;
	}

	/// <summary>
	/// The scene ToMap loads.
	/// </summary>
	public const string MenuLevel = "menu";

	public GameConfig config = new GameConfig();

	/// <summary>
	/// Public delegates that other objects add handlers to, such as BaikonurLevel on TrainRecieved;
	/// those raised in this class are null-checked before they fire.
	/// </summary>
	public Departator.TrainRecieved TrainRecieved;
	public Departator.TrainAction TrainDeparted;
	public Departator.TrainAction TrainCrashed;
	public Eraser.ObjectsDestroyed ObjectsDestroyed;
	public Action TrainSheduled;
	public Action RailPainted;
	public Action RailsSwitched;
	public Action RailRemoved;
	public Action TrainArrivedWrongCity;
	public Action TrainStopeed;
	public Action YearEnded;

	private bool _paused;
	private float _speedMultiplier = 1f;
	private InteractionMode _interactionMode;
	/// <summary>
	/// Set by the first ending, so later calls to EndWithVictory or EndWithDefeat do nothing.
	/// </summary>
	private bool _ended;

	public GameConfig Config { get { return config; } }
	public World World { get; private set; }
	public Eraser Eraser { get; private set; }
	public RailPainter Painter { get; private set; }
	public CityManager CityManager { get; set; }
	public DelayedCityObjectSheduler DelayedObjectSheduler { get; set; }
	public CameraLimiter CameraLimiter { get; private set; }
	public Money Money { get; private set; }

	public List<Departator> Departators { get; private set; }
	public List<Train> Trains { get; private set; }
	public List<Rail> Rails { get; private set; }
	public List<DefeatLimiter> DefeatLimiters { get; private set; }
	public List<LevelBonus> LevelBonuses { get; private set; }
	public Dictionary<Depot.DepotColor, Dictionary<Depot.DepotColor, float>> TrainCostCorrection { get; private set; }

	/// <summary>
	/// Recomputed from LevelTime on each unpaused frame in Update.
	/// </summary>
	public float Year { get; set; }
	public float LevelTime { get; private set; }
	/// <summary>
	/// Frame time scaled by speed, and 0 while paused; level time advances by this.
	/// </summary>
	public float TimeDelta { get; private set; }
	public bool WasPaused { get; set; }
	public bool FreePlay { get; private set; }
	public bool PreventVictory { get; set; }
	public bool PauseTrainScheduling { get; set; }
	public bool GridMeshIsDirty { get; set; }
	public float LastActivityTime { get; set; }
	public int TrainIndex { get; set; }
	public int DeliveredTrains { get; set; }
	public int LastReceivedTrainIndex { get; set; }
	/// <summary>
	/// The highest Trains.Count seen in any frame.
	/// </summary>
	public int MaxSimultaneousTrains { get; private set; }
	/// <summary>
	/// Level seconds spent at exactly 2x and at exactly 4x speed.
	/// </summary>
	public float Time2x { get; private set; }
	public float Time4x { get; private set; }
	/// <summary>
	/// Fraction from 0 to 1 toward the next scheduled train.
	/// </summary>
	public float TrainSpawnProgress { get; private set; }
	/// <summary>
	/// Sum of all Income calls, kept apart from Money.
	/// </summary>
	public float Earned { get; private set; }
	public int PaintedRails { get; set; }

	public float AdvancedTrainPrice {
		get { return config.advancedTrainPrice; }
	}

	/// <summary>
	/// Charged once per game year; 15 rails at the default 20 cost 300.
	/// </summary>
	public float Tax {
		get { return config.railTax * Rails.Count; }
	}

	public bool Paused {
		get { return _paused; }
		// Changing pause or speed refreshes the toolbar's speed slider when the UI exists.
		set {
			_paused = value;
			if (UIRoot.instance != null)
				UIRoot.instance.toolbar.UpdateSpeedSlider();
		}
	}

	public float SpeedMultiplier {
		get { return _speedMultiplier; }
		set {
			_speedMultiplier = value;
			if (UIRoot.instance != null)
				UIRoot.instance.toolbar.UpdateSpeedSlider();
		}
	}

	/// <summary>
	/// Leaving rail painting cancels the unfinished path. Any change counts as activity and makes
	/// the next Update rebuild the list of available cells.
	/// </summary>
	public InteractionMode InteractionMode {
		get { return _interactionMode; }
		set {
			if (_interactionMode == InteractionMode.RailPainting && value != InteractionMode.RailPainting)
				Painter.CancelPath();
			_interactionMode = value;
			LastActivityTime = LevelTime;
			GridMeshIsDirty = true;
			if (UIRoot.instance != null)
				UIRoot.instance.toolbar.UpdateSwitchMode();
		}
	}

	void Awake() {
		The.Game = this;
		Departators = new List<Departator>();
		Trains = new List<Train>();
		Rails = new List<Rail>();
		DefeatLimiters = new List<DefeatLimiter>();
		LevelBonuses = new List<LevelBonus>();
		TrainCostCorrection = new Dictionary<Depot.DepotColor, Dictionary<Depot.DepotColor, float>>();

		CameraLimiter = FindObjectOfType<CameraLimiter>();
		World = new World(config, CameraLimiter);
		Money = new Money(config.startMoney);
		Painter = new RailPainter();
		// After the painter's UI, which hides the price labels each frame before the eraser shows its own.
		Eraser = new GameObject("Eraser").AddComponent<Eraser>();
		gameObject.AddComponent<HotKeys>();
		Year = config.startYear;
		LastReceivedTrainIndex = -1;
		GridMeshIsDirty = true;

		// Defaults are set before the level's method runs, so anything that method changes is not
		// overwritten.
		TrainFactory.SetDefaultDescriptors();
		VagonFactory.SetDefaultDescriptors();
		var settings = new LevelSettings();
		// Calls the public LevelSettings method named after the loaded scene; if there is none,
		// the level keeps its defaults.
		MethodInfo level = typeof(LevelSettings).GetMethod(Application.loadedLevelName);
		if (level != null)
			level.Invoke(settings, null);
	}

	/// <summary>
	/// Begins paused when the config asks for it, with the toolbar hidden and the objectives dialog
	/// shown.
	/// </summary>
	void Start() {
		TooltipPrototype.Init((Instantiate(UIRoot.instance.tooltipPrefab.gameObject) as GameObject).GetComponent<TooltipPrototype>(), UIRoot.instance.tooltipsLayer);
		Paused = config.startOnPause;
		UIRoot.instance.toolbar.Hide(true);
		UIRoot.instance.toolbar.UpdateSwitchMode();
		ShowDialog(UIRoot.instance.objectivesDialogPrefab.gameObject);
	}

	void Update() {
		// A paused frame gives zero delta, so level time, the year and train spawning stop, while
		// rail usage and the grid still update.
		TimeDelta = Paused ? 0f : Time.deltaTime * SpeedMultiplier;
		LevelTime += TimeDelta;
		if (SpeedMultiplier == 2f)
			Time2x += TimeDelta;
		else if (SpeedMultiplier == 4f)
			Time4x += TimeDelta;

		// ZenMode skips years, taxes, train scheduling, the tax display and the time-limit
		// victory.
		if (!The.ZenMode && TimeDelta > 0f) {
			int year = Mathf.FloorToInt(Year);
			// With startYear 1830 and yearLength 60, LevelTime 61 gives Year 1831.02; the floor
			// has risen from 1830, so EndYear charges tax once.
			Year = config.startYear + LevelTime / config.yearLength;
			if (Mathf.FloorToInt(Year) > year)
				EndYear();
			// Needs at least two departators; with trainInterval 20, a train is scheduled about
			// every 20 level seconds.
			if (!PauseTrainScheduling && Departators.Count > 1) {
				TrainSpawnProgress += TimeDelta / config.trainInterval;
				if (TrainSpawnProgress >= 1f) {
					TrainSpawnProgress = 0f;
					SheduleTrain(false);
				}
			}
		}

		// Rebuilt every frame: a rail's pair is marked used exactly when some train covers its
		// cell.
		var usedCells = new HashSet<Cell>();
		Trains.ForEach(train => usedCells.UnionWith(train.AffectedCells));
		foreach (Rail rail in Rails)
			rail.Cell.RailPair.Used = usedCells.Contains(rail.Cell);
		MaxSimultaneousTrains = Mathf.Max(MaxSimultaneousTrains, Trains.Count);

		if (GridMeshIsDirty) {
			GridMeshIsDirty = false;
			Painter.RebuildAvailableCellsList();
		}
		if (!The.ZenMode)
			UIRoot.instance.toolbar.UpdateTaxValue(Tax);

		// The time-limit victory still checks defeat limiters.
		if (!The.ZenMode && !FreePlay && !PreventVictory && LevelTime >= config.levelLength)
			EndWithVictory(true);
	}

	/// <summary>
	/// Fires YearEnded before charging the tax, which is shown at the camera limiter, or at the
	/// origin when there is none.
	/// </summary>
	private void EndYear() {
		if (YearEnded != null)
			YearEnded();
		Money.Change(-Tax, CameraLimiter != null ? CameraLimiter.transform.position : Vector3.zero);
		UIRoot.instance.toolbar.StartTaxAnimation();
	}

	// A train at the departator that has sent the fewest, to the one that has been sent the fewest;
	// an advanced one is paid for.
	public void SheduleTrain(bool advanced) {
		List<Departator> sources = Departators.FindAll(d => !d.TrainWaiting);
		if (sources.Count == 0)
			sources = Departators.FindAll(d => d.QueuedDestination == null);
		// Nothing happens with fewer than two departators, even when a source exists.
		if (sources.Count == 0 || Departators.Count < 2)
			return;
		int fewest = sources.Min(d => d.TrainsDeparted);
		sources = sources.FindAll(d => d.TrainsDeparted == fewest);
		Departator source = sources[UnityEngine.Random.Range(0, sources.Count)];
		// In ZenMode an advanced train costs nothing.
		if (advanced && !The.ZenMode)
			Money.Change(-AdvancedTrainPrice, source.transform.position);
		source.ScheduleTrain(advanced, GetBestTargetDepot(source));
		if (TrainSheduled != null)
			TrainSheduled();
	}

	/// <summary>
	/// Picks at random among the other departators that have been targeted the fewest times;
	/// returns null when there is no other.
	/// </summary>
	public Departator GetBestTargetDepot(Departator departator) {
		List<Departator> targets = Departators.FindAll(d => d != departator);
		if (targets.Count == 0)
			return null;
		int fewest = targets.Min(d => d.TrainsTargeted);
		targets = targets.FindAll(d => d.TrainsTargeted == fewest);
		return targets[UnityEngine.Random.Range(0, targets.Count)];
	}

	public void Income(float amount) {
		Earned += amount;
	}

	// Victory unless (when asked) a defeat limiter forbids it; either dialog comes once.
	public void EndWithVictory(bool checkLimiters) {
		if (_ended)
			return;
		// BaikonurLevel passes false, so its victory ignores the limiters.
		DefeatLimiter limiter = checkLimiters ? DefeatLimiters.Find(l => !l.AllowWin) : null;
		if (limiter != null) {
			EndWithDefeat(limiter);
			return;
		}
		_ended = true;
		ShowDialog(UIRoot.instance.victoryDialogPrefab.gameObject);
	}

	public void EndWithDefeat(DefeatLimiter limiter) {
		if (_ended)
			return;
		_ended = true;
		// The defeat dialog shows the limiter's message.
		ShowDialog(UIRoot.instance.defeatDialogPrefab.gameObject).GetComponent<DefeatDialog>().reasonPhrase = limiter.DefeatMessage;
	}

	/// <summary>
	/// FreePlay stops the time-limit victory and BaikonurLevel's updates, while level time keeps
	/// running.
	/// </summary>
	public void ContinueFreeplay() {
		FreePlay = true;
	}

	public void ToMap() {
		Application.LoadLevel(MenuLevel);
	}

	/// <summary>
	/// Reloads the current scene, so the level is rebuilt through Awake.
	/// </summary>
	public void Restart() {
		Application.LoadLevel(Application.loadedLevelName);
	}

	private GameObject ShowDialog(GameObject prefab) {
		var dialog = Instantiate(prefab) as GameObject;
		// Parents the dialog under the dialogs layer while keeping the prefab's local layout.
		dialog.transform.SetParent(UIRoot.instance.dialogsLayer, false);
		return dialog;
	}
}
