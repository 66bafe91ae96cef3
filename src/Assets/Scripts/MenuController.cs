/*
 * Runs a main menu shown as an animated book, with one page of level marks per season. Start fades
 * in the UI, picks classic or sandbox materials, builds marks and stamps from Storage.Levels, then
 * opens the book and starts music after delays. Each frame, Update turns the playing clip's
 * normalized time into a frame number and activates only the season objects whose frame ranges
 * contain it. Coroutines stamp in newly earned bonuses and scores, then update Storage and save.
 * SwapBooks closes the book, slides it away, swaps materials and brings it back open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
	/// <summary>
	/// Marks per season page, used to turn a season and mark pair into a global placeholder number
	/// (see GetMarkPlaceholder).
	/// </summary>
	private const int MARKS_ON_PAGE = 12;
	public const string NAME = "MenuController";
	public AnimationCurve lightAnimation = new AnimationCurve();
	public Light mainLight;
	public SpriteRenderer tableOn;
	public AudioClip music;
	public Text loadingText;
	public OptionsDialog optionsDialogPrefab;

	public GameObject stampelPrefab;
	public GameObject stampPrefab;
	public GameObject stampScorePrefab;
	public Material[] stampMaterialPrefabs;

	public GameObject[] marksS1;
	public GameObject[] marksS1Disabled;
	public GameObject[] marksS2;
	public GameObject[] marksS2Disabled;
	public GameObject[] marksS3;
	public GameObject[] marksS3Disabled;
	public GameObject[] marksS4;
	public GameObject[] marksS4Disabled;

	public MeshRenderer[] coverMeshes;
	public MeshRenderer[] pageMeshes;

	public Material classicCoverMaterial;
	public Material classicPageMaterial;
	public Material sandboxCoverMaterial;
	public Material sandboxPageMaterial;

	public AudioClip bookMove;
	public AudioClip bookPut;
	public AudioClip tumbler;

	public AudioSource audioSource;

	public static MenuUI UI {
		get; private set;
	}

	public static MenuController instance {
		get; private set;
	}

	/// <summary>
	/// Inclusive frame span: both from and to count as inside.
	/// </summary>
	private struct Range
	{
		public int from;
		public int to;

		public Range(int from, int to)
		{
			this.from = from;
			this.to = to;
		}

		public bool Contains(int val)
		{
			return from <= val && val <= to;
		}
	}

	/// <summary>
	/// Argument for the stamping coroutines: index is the next free stamp slot on the mark, and
	/// score is set only for a score stamp.
	/// </summary>
	private struct StampedMark
	{
		public int seasonIndex;
		public int markIndex;
		public List<string> stamps;
		public int index;
		public int? score;
	}

	private Color _loadingTextColor;
	private Color _loadingTextShadowColor;
	private Vector3 _initialBookPosition;
	private bool _showingSandboxBook = false;
	/// <summary>
	/// Frame ranges per season, in the frame space Update derives, during which that season's
	/// objects are shown. The +1 extends each inclusive end by one frame. Indexed by season, with
	/// entries for seasons 0 to 3.
	/// </summary>
	private readonly List<List<Range>> _seasonsVisibility = new List<List<Range>> {
		new List<Range> {
			new Range(8, 43 + 1),
			new Range(196, 229 + 1)
		},
		new List<Range> {
			new Range(38, 73 + 1),
			new Range(166, 200 + 1)
		},
		new List<Range> {
			new Range(68, 103 + 1),
			new Range(135, 170 + 1)
		},
		new List<Range> {
			new Range(98, 133 + 1),
			new Range(98, 141 + 1)
		}
	};
	/// <summary>
	/// Frame span each clip covers, so Update can map normalized time to a frame. For example,
	/// halfway through "Open2" (0 to 90) is frame 45. Every Close clip ends at 240.
	/// </summary>
	private readonly Dictionary<string, Range> _animationRanges = new Dictionary<string, Range> {
		{ "Wait", new Range(0, 1) },

		{ "0to1", new Range(30, 60) },
		{ "1to2", new Range(60, 90) },
		{ "2to3", new Range(90, 120) },

		{ "3to2", new Range(120, 150) },
		{ "2to1", new Range(150, 180) },
		{ "1to0", new Range(180, 210) },

		{ "Open0", new Range(0, 30) },
		{ "Open1", new Range(0, 60) },
		{ "Open2", new Range(0, 90) },
		{ "Open3", new Range(0, 120) },

		{ "Close3", new Range(120, 240) },
		{ "Close2", new Range(150, 240) },
		{ "Close1", new Range(180, 240) },
		{ "Close0", new Range(210, 240) }
	};
	private float _initialLightIntesity;

	private List<List<Storage.LevelData>> _levels;

	private List<List<GameObject>> _seasonObjects = new List<List<GameObject>>();
	private int _currentSeason;

	/// <summary>
	/// Array.IndexOf on this list picks the entry in stampMaterialPrefabs, so both arrays must keep
	/// the same order.
	/// </summary>
	private static readonly string[] stamps = new [] {
		"AdvancedTrains",
		"CollectMoney",
		"DestroyObjects",
		"DoNotDestroyObjects",
		"ExtraTime",
		"NoCrashes",
		"NoRailsRemoving",
		"NoTrainControl",
		"NoWrongCities",
		"RailsPainted",
		"SpendMoney"
	};

	/// <summary>
	/// True if the frame lies in any of the season's ranges. For example, season 0 at frame 200
	/// falls in 196 to 230, so it is visible.
	/// </summary>
	private bool IsSeasonVisible(int season, int frame)
	{
		List<Range> ranges = _seasonsVisibility[season];
		bool result = false;
		foreach(Range range in ranges) {
			result |= range.Contains(frame);
		}
		return result;
	}

	/// <summary>
	/// StartSession comes before reading Levels and is ended in OnDestroy. One object list is added
	/// per season so _seasonObjects indexes line up with _levels.
	/// </summary>
	private void CreateBook()
	{
		Storage.StartSession();
		_levels = Storage.Levels;
		for (int i = 0; i < _levels.Count; i++)  {
			_seasonObjects.Add(new List<GameObject>());
			CreateSeasonPage(i);
		}
	}

	/// <summary>
	/// Static, so it survives the scene reload after a level and lets ShowFirstPage reopen that
	/// season. The value -1 means no level has been played yet.
	/// </summary>
	private static int lastPlayedSeason = -1;

	private void CreateSeasonPage(int seasonIndex)
	{
		List<Storage.LevelData> season = _levels[seasonIndex];
		for (int i = 0; i < season.Count; i++) {
			CreateMark(seasonIndex, i);
		}
	}

	/// <summary>
	/// Parents the mark at the placeholder's origin, reapplying its previous rotation and scale
	/// values as local ones.
	/// </summary>
	void PlaceMark(int seasonIndex, int markIndex, GameObject mark)
	{
		Transform placeholder = GetMarkPlaceholder(seasonIndex, markIndex);
		Quaternion rot = mark.transform.rotation;
		Vector3 scale = mark.transform.localScale;
		mark.transform.parent = placeholder;
		mark.transform.localPosition = Vector3.zero;
		mark.transform.localRotation = rot;
		mark.transform.localScale = scale;
	}

	/// <summary>
	/// Uses the enabled or disabled prefab set depending on availability. Stamps already earned
	/// appear at once in slots 0, 1 and so on. The score stamp also uses slot 0 and appears at once
	/// only when the score has already been seen. New bonuses and new scores are animated later.
	/// </summary>
	void CreateMark(int seasonIndex, int markIndex)
	{
		Storage.LevelData level = _levels[seasonIndex][markIndex];
		List<GameObject> objects = _seasonObjects[seasonIndex];
		GameObject[][] seasonsMarks = level.available ? new[] { marksS1, marksS2, marksS3, marksS4 } : new[] { marksS1Disabled, marksS2Disabled, marksS3Disabled, marksS4Disabled };
		GameObject[] marks = seasonsMarks[seasonIndex];
		GameObject mark = Pool.Create(marks[markIndex]);
		MenuLevelItem levelItem = mark.GetComponent<MenuLevelItem>();
		if (levelItem) {
			levelItem.menuController = this;
		}
		PlaceMark(seasonIndex, markIndex, mark);
		objects.Add(mark);
		int stampIndex = 0;
		foreach (string name in level.bonusesPassed) {
			GameObject stamp = AddStampToMark(seasonIndex, markIndex, stampIndex++, name, null);
			objects.Add(stamp);
		}
		if (level.score != 0 && !level.newScore) {
			GameObject scoreStamp = AddStampToMark(seasonIndex, markIndex, 0, null, level.score);
			objects.Add(scoreStamp);
		}
		if (level.newBonusesPassed.Count > 0) {
			// The coroutine's index starts after the existing bonuses, so new stamps fill the
			// following slots.
			StartCoroutine("AddNewStamps", new StampedMark { markIndex = markIndex, seasonIndex = seasonIndex, stamps = new List<string>(level.newBonusesPassed), index = level.bonusesPassed.Count });
		}
		if (level.newScore) {
			StartCoroutine("AddNewScoreStamps", new StampedMark {markIndex = markIndex, seasonIndex = seasonIndex, score = level.score});
		}
	}

	Transform GetMarkPlaceholder(int seasonIndex, int markIndex)
	{
		// Placeholders are numbered from 1 with three digits. Season 1, mark 2 gives 1*12+2+1 =
		// 15, so "Marka015".
		string placeholderName = string.Format("Marka{0:D3}", seasonIndex * MARKS_ON_PAGE + markIndex + 1);
		return GameObject.Find(placeholderName).transform;
	}

	Transform GetStampPlaceholder(int seasonIndex, int markIndex, int stampIndex)
	{
		// Each mark has three stamp slots. Season 0, mark 1, slot 2 gives (0*12+1)*3+2+1 = 6, so
		// "Stample006".
		string placeholderName = string.Format("Stample{0:D3}", (seasonIndex * MARKS_ON_PAGE + markIndex) * 3 + stampIndex + 1);
		return GameObject.Find(placeholderName).transform;
	}

	/// <summary>
	/// A score stamp shows Money.Prepare text and is tilted randomly within ±30 degrees. A bonus
	/// stamp gets its pooled material by name and a random full turn. Both are named "Stamp", which
	/// is how Update hides them in the sandbox book.
	/// </summary>
	GameObject AddStampToMark(int page, int markIndex, int stampIndex, string stampName, int? score)
	{
		bool scoreStamp = score != null;
		GameObject stamp = Pool.Create(scoreStamp ? stampScorePrefab : stampPrefab);
		if (scoreStamp) {
			Text text = stamp.GetComponentInChildren<Text>();
			if (text) {
				text.text = Money.Prepare((int)score);
			}
		} else {
			Material mat = Pool.Create(stampMaterialPrefabs[Array.IndexOf(stamps, stampName)]);
			stamp.renderer.material = mat;
		}
		stamp.name = "Stamp";
		Transform placeholder = GetStampPlaceholder(page, markIndex, stampIndex);
		if (stamp != null) {
			Quaternion rot = stamp.transform.rotation;
			Vector3 scale = stamp.transform.localScale;
			stamp.transform.parent = placeholder;
			stamp.transform.localPosition = Vector3.zero;
			stamp.transform.localRotation = rot;
			if (scoreStamp) {
				stamp.transform.Rotate(Vector3.forward, UnityEngine.Random.value * 60 - 30);
			} else {
				stamp.transform.Rotate(Vector3.forward, UnityEngine.Random.value * 360);
			}
			stamp.transform.localScale = scale;
		}

		return stamp;
	}

	/// <summary>
	/// Waits longer for later seasons, 2 s for season 0 and 3.5 s for season 3. The stamp stays
	/// hidden while the stampel plays its sound, then the camera bumps up 0.005 for 0.02 s and the
	/// stamp is revealed. The newScore flag is cleared and saved only at the end. The stamp joins
	/// _seasonObjects last, so Update does not toggle it mid-animation.
	/// </summary>
	IEnumerator AddNewScoreStamps(StampedMark sm)
	{
		yield return new WaitForSeconds(1.5f + 0.5f * (sm.seasonIndex + 1));
		GameObject stamp = AddStampToMark(sm.seasonIndex, sm.markIndex, 0, null, sm.score);
		stamp.renderer.enabled = false;
		GameObject stampel = Pool.Create(stampelPrefab);
		stampel.transform.SetParent(stamp.transform, false);
		stampel.transform.localPosition = Vector3.zero;
		yield return new WaitForSeconds(0.18f);
		stampel.audio.Play();
		yield return new WaitForSeconds(0.1f);
		Camera.main.transform.position += Vector3.up * 0.005f;
		yield return new WaitForSeconds(0.02f);
		Camera.main.transform.position -= Vector3.up * 0.005f;
		stamp.renderer.enabled = true;
		yield return new WaitForSeconds(0.5f);
		Pool.Recycle(stampel);
		yield return new WaitForSeconds(0.25f);
		Storage.LevelData lvl = Storage.GetLevel(sm.seasonIndex, sm.markIndex);
		lvl.newScore = false;
		_seasonObjects[sm.seasonIndex].Add(stamp);
		Storage.Save();
	}

	/// <summary>
	/// Same sequence as AddNewScoreStamps, repeated for each new name in turn. Each name is moved
	/// from newBonusesPassed to bonusesPassed, with sm.index advancing the slot. Storage is saved
	/// once after the loop.
	/// </summary>
	IEnumerator AddNewStamps(StampedMark sm)
	{
		yield return new WaitForSeconds(1.5f + 0.5f * (sm.seasonIndex + 1));
		foreach (string stampName in sm.stamps) {
			GameObject stamp = AddStampToMark(sm.seasonIndex, sm.markIndex, sm.index++, stampName, null);
			stamp.renderer.enabled = false;
			GameObject stampel = Pool.Create(stampelPrefab);
			stampel.transform.SetParent(stamp.transform, false);
			stampel.transform.localPosition = Vector3.zero;
			yield return new WaitForSeconds(0.18f);
			stampel.audio.Play();
			yield return new WaitForSeconds(0.1f);
			Camera.main.transform.position += Vector3.up * 0.005f;
			yield return new WaitForSeconds(0.02f);
			Camera.main.transform.position -= Vector3.up * 0.005f;
			stamp.renderer.enabled = true;
			yield return new WaitForSeconds(0.5f);
			Pool.Recycle(stampel);
			yield return new WaitForSeconds(0.25f);
			Storage.LevelData lvl = Storage.GetLevel(sm.seasonIndex, sm.markIndex);
			lvl.bonusesPassed.Add(stampName);
			lvl.newBonusesPassed.Remove(stampName);
			_seasonObjects[sm.seasonIndex].Add(stamp);
		}
		Storage.Save();
	}

	/// <summary>
	/// The close clip's callback, Closed, quits the application once the clip has played.
	/// </summary>
	public void Quit()
	{
		instance.PlayCloseBookAnimation();
		UI.FadeOut(null);
	}

	public void MenuButtonClicked()
	{
		OptionsDialog.Show(UI.transform, true);
	}

	/// <summary>
	/// Records the season for the next visit to this menu. The scene loads only after the fade-out
	/// finishes.
	/// </summary>
	public void PlayLevel(string name)
	{
		lastPlayedSeason = _currentSeason;
		UI.FadeOut(delegate {
			Application.LoadLevel(name);
		});
	}

	/// <summary>
	/// ZenMode must be set first, because SwapBooks reads it to choose materials.
	/// </summary>
	public void PlayClassicLevel() {
		The.ZenMode = false;
		SwapBooks();
	}

	public void PlaySandboxLevel() {
		The.ZenMode = true;
		SwapBooks();
	}

	public void ShowNextPage()
	{
		PlaySwitchPageAnimation(true);
	}

	public void ShowPrevPage()
	{
		PlaySwitchPageAnimation(false);
	}

	/// <summary>
	/// Speed rises with season, so season 2 opens at 2x.
	/// </summary>
	void PlayOpenBookAnimation(int seasonIndex)
	{
		_currentSeason = seasonIndex;
		PlayAnimation("Open" + _currentSeason, null, 1f + _currentSeason * 0.5f);
	}

	/// <summary>
	/// The caller must keep the result in 0 to 3, because only clips "0to1" to "3to2" exist in
	/// _animationRanges, which Update looks up while the clip plays.
	/// </summary>
	void PlaySwitchPageAnimation(bool forward)
	{
		int lastSeason = _currentSeason;
		_currentSeason += forward ? 1 : -1;
		PlayAnimation(lastSeason + "to" + _currentSeason);
	}

	void PlayCloseBookAnimation()
	{
		PlayAnimation("Close" + _currentSeason, new Action(Closed), 2 + _currentSeason);
	}

	void Closed()
	{
		Application.Quit();
	}

	private string _currentAnimationName;
	private int _currentAnimationFrame;

	/// <summary>
	/// Blocks mode switching until the clip's length divided by speed has passed, then runs the
	/// callback. "Wait" never re-enables switching.
	/// </summary>
	void PlayAnimation(string name, Action callback = null, float speed = 1)
	{
		MenuUI.canSwitchMode = false;
		_currentAnimationName = name;
		animation.Play(name, PlayMode.StopAll);
		animation[name].speed = speed;
		Tweener.Delay(animation.GetClip(name).length / speed, delegate {
			if (name != "Wait") {
				MenuUI.canSwitchMode = true;
			}
			if (callback != null) {
				callback();
			}
		});
	}

	/// <summary>
	/// Switching stays off after "Wait". The book, its delayed opening and the music are set up
	/// only outside a web player, or when the page URL starts with one of two prefixes.
	/// </summary>
	void Start()
	{
		instance = this;
		_loadingTextColor = loadingText.color;
		_loadingTextShadowColor = loadingText.GetComponent<Shadow>().effectColor;
		_initialBookPosition = transform.position;
		UI = GameObject.Find("UI Root").GetComponent<MenuUI>();
		UI.FadeIn();
		_initialLightIntesity = mainLight.intensity;
		PlayAnimation("Wait", null, 1f);
		MenuUI.canSwitchMode = false;
		_showingSandboxBook = The.ZenMode;
		if (_showingSandboxBook) {
			SetSandboxTextures();
		} else {
			SetClassicTextures();
		}
		if (!Application.isWebPlayer || (
				Application.absoluteURL.StartsWith("http://game-studio.example/") 
				|| Application.absoluteURL.StartsWith("http://www.game-studio.example/"))) {
			CreateBook();

			// For each season, the first child of its Next, Prev and Title objects (or the object
			// itself when it has no children) is added to the season list if it has a renderer, so
			// it hides with the page.
			for (int i = 0; i < _seasonObjects.Count; i++) {
				string[] names = {"Next00{0}", "Prev00{0}", "Title00{0}"};
				foreach (string name in names) {
					GameObject go = GameObject.Find(string.Format(name, i + 1));
					foreach (Transform t in go.transform) {
						go = t.gameObject;
						break;
					}
					if (go.renderer != null) {
						_seasonObjects[i].Add(go);
					}
				}
			}
			Invoke("ShowFirstPage", 1.5f);
			Invoke("StartMusic", 2.2f);
		}
		gameObject.name = NAME;
		// Music ignores AudioListener.volume, which OnSoundVolumeChanged uses for sound volume.
		// StartMusic later replaces this volume with the music volume.
		audio.ignoreListenerVolume = true;
		audio.volume = Settings.SoundVolume;
		The.Game = null;
		Settings.MusicVolumeChanged += OnMusicVolumeChanged;
		Settings.SoundVolumeChanged += OnSoundVolumeChanged;
	}

	/// <summary>
	/// Closes the session opened in CreateBook and unsubscribes from the static volume events.
	/// </summary>
	void OnDestroy()
	{
		Storage.EndSession();
		Settings.MusicVolumeChanged -= OnMusicVolumeChanged;
		Settings.SoundVolumeChanged -= OnSoundVolumeChanged;
	}

	/// <summary>
	/// For the first 2.1 s, the light, the table alpha and the loading text follow lightAnimation,
	/// with the text going from 25% to its full colour. Then, for example, "1to2" at normalized
	/// time 0.5 gives 60+30*0.5 = 75, which makes seasons 1 and 2 visible but not 0 or 3. In the
	/// sandbox book, objects named "Stamp" stay inactive.
	/// </summary>
	void Update()
	{
		if (Time.timeSinceLevelLoad < 2.1f) {
			float la = lightAnimation.Evaluate(Time.timeSinceLevelLoad);
			mainLight.intensity = _initialLightIntesity * la;
			tableOn.color = new Color(1, 1, 1, la);
			loadingText.color = Color.Lerp(Color.black, _loadingTextColor, 0.25f + 0.75f * la);
			loadingText.GetComponent<Shadow>().effectColor = Color.Lerp(Color.black, _loadingTextShadowColor, 0.25f + 0.75f * la);
		}
		if (animation.IsPlaying(_currentAnimationName)) {
			AnimationState state = animation[_currentAnimationName];
			Range range = _animationRanges[_currentAnimationName];
			int frame = Mathf.RoundToInt(range.from + (range.to - range.from) * state.normalizedTime);
			for (int season = 0; season < _seasonObjects.Count; season++) {
				bool visible = IsSeasonVisible(season, frame);
				foreach(GameObject go in _seasonObjects[season]) {
					go.SetActive(visible && (!_showingSandboxBook || go.name != "Stamp"));
				}
			}
		}
	}

	void StartMusic()
	{
		audio.clip = music;
		audio.loop = true;
		audio.volume = Settings.MusicVolume;
		audio.Play();
	}

	void OnMusicVolumeChanged()
	{
		audio.volume = Settings.MusicVolume;
	}

	void OnSoundVolumeChanged()
	{
		AudioListener.volume = Settings.SoundVolume;
	}

	/// <summary>
	/// Starts from lastPlayedSeason. If that is 0 or more, currentMarkIndex also starts
	/// non-negative, so the outer loop stops after season 0. Otherwise, the first mark with new
	/// bonuses ends the search. Without one, the result is the last season that has an available
	/// level.
	/// </summary>
	void ShowFirstPage()
	{
		int currentSeason = lastPlayedSeason;
		int currentMarkIndex = lastPlayedSeason;
		for (int season = 0; season < _levels.Count; season++) {
			for (int mark = 0; mark < _levels[season].Count; mark++) {
				Storage.LevelData level = _levels[season][mark];
				if (level.newBonusesPassed.Count > 0) {
					currentSeason = season;
					currentMarkIndex = mark;
					break;
				} else if (lastPlayedSeason < 0 && level.available) {
					currentSeason = season;
				}
			}
			if (currentMarkIndex >= 0) {
				break;
			}
		}
		PlayOpenBookAnimation(currentSeason);
	}

	/// <summary>
	/// Closes at speed 2+season, slides the book 2 units right over 0.3 s, and swaps materials at
	/// the end. It then lowers the book from 1 unit above over 0.5 s, plays the put sound, and
	/// reopens the same season 0.5 s later. Switching is turned off again at each step because the
	/// close clip's completion turns it back on.
	/// </summary>
	public void SwapBooks()
	{
		MenuUI.canSwitchMode = false;
		audioSource.PlayOneShot(tumbler);
		PlayAnimation("Close" + _currentSeason, new Action(() => {
			MenuUI.canSwitchMode = false;
			audioSource.PlayOneShot(bookMove);
			Tweener.Start(0.3f, (t, info) => {
				transform.position = _initialBookPosition + Vector3.right * t * 2;
				if (info.last) {
					if (The.ZenMode) {
						SetSandboxTextures();
					} else {
						SetClassicTextures();
					}
					Tweener.Start(0.5f, (t2, info2) => {
						MenuUI.canSwitchMode = false;
						transform.position = _initialBookPosition + Vector3.up * (1 - t2);
						if (info2.last) {
							audioSource.PlayOneShot(bookPut);
							Tweener.Delay(0.5f, delegate() {
								PlayOpenBookAnimation(_currentSeason);
							});
						}
					}, Tweener.CubicEaseIn);
				}
			}, Tweener.CubicEaseIn);
		}), 2 + _currentSeason);
	}

	/// <summary>
	/// Also clears _showingSandboxBook, so Update shows stamps again.
	/// </summary>
	void SetClassicTextures()
	{
		coverMeshes.ForEach(
			mesh => mesh.material = classicCoverMaterial);
		pageMeshes.ForEach(
			mesh => mesh.material = classicPageMaterial);
		_showingSandboxBook = false;
	}

	/// <summary>
	/// Sets _showingSandboxBook, which Update uses to hide stamps from the next frame on.
	/// </summary>
	void SetSandboxTextures()
	{
		coverMeshes.ForEach(
			mesh => mesh.material = sandboxCoverMaterial);
		pageMeshes.ForEach(
			mesh => mesh.material = sandboxPageMaterial);
		_showingSandboxBook = true;
	}
}
