using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The menu scene: a book on a table under the main camera, one page a season, and the UI over it (mode switch,
// options, quit, fader), with what MenuController, MenuLevelItem and MenuUI look up. The book's placeholders
// lie flat, facing the camera with their -z; each season's page keeps its own row on the table, so every mark
// has its own spot on screen: `click Level_1_1`, `click Next001`.
static class MenuScene
{
	private const int Seasons = 4, Levels = 6, MarksOnPage = 12;

	// MenuController's stamp names, in its order.
	private static readonly string[] Stamps = {
		"AdvancedTrains", "CollectMoney", "DestroyObjects", "DoNotDestroyObjects", "ExtraTime", "NoCrashes",
		"NoRailsRemoving", "NoTrainControl", "NoWrongCities", "RailsPainted", "SpendMoney"
	};

	// MenuController's _animationRanges (frames at 30 per second).
	private static readonly (string name, int from, int to)[] Clips = {
		("Wait", 0, 1), ("0to1", 30, 60), ("1to2", 60, 90), ("2to3", 90, 120), ("3to2", 120, 150), ("2to1", 150, 180),
		("1to0", 180, 210), ("Open0", 0, 30), ("Open1", 0, 60), ("Open2", 0, 90), ("Open3", 0, 120),
		("Close3", 120, 240), ("Close2", 150, 240), ("Close1", 180, 240), ("Close0", 210, 240)
	};

	private static readonly Quaternion Lying = Quaternion.Euler(90, 0, 0);

	public static void Build()
	{
		var camera = Kit.Root("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 11, 0);
		camera.transform.rotation = Lying; // looking down at the table

		GameObject book = Kit.Root("Book");
		var menu = book.AddComponent<MenuController>();
		var animation = book.AddComponent<Animation>();
		foreach (var clip in Clips)
			animation.AddClip(Kit.Animation(clip.name, (clip.to - clip.from) / 30f), clip.name);
		book.AddComponent<AudioSource>();
		menu.lightAnimation = new AnimationCurve(new Keyframe(0, 0), new Keyframe(2, 1));
		menu.mainLight = Kit.Root("Light").AddComponent<Light>();
		menu.mainLight.type = LightType.Directional;
		menu.tableOn = Kit.Root("Table").AddComponent<SpriteRenderer>();
		menu.tableOn.transform.position = new Vector3(0, -0.1f, 0);
		menu.tableOn.sprite = Kit.Sprite("TableOn");
		menu.music = Kit.Clip("MenuMusic", 120);
		menu.bookMove = Kit.Clip("BookMove");
		menu.bookPut = Kit.Clip("BookPut");
		menu.tumbler = Kit.Clip("Tumbler");
		menu.audioSource = Kit.Child("BookSounds", book.transform).AddComponent<AudioSource>();
		menu.optionsDialogPrefab = UiPrefabs.OptionsDialog();

		menu.stampelPrefab = Kit.Root("Stampel", true);
		menu.stampelPrefab.AddComponent<AudioSource>().clip = Kit.Clip("Stampel");
		menu.stampPrefab = Flat(Kit.Root("Stamp", true), 0.4f, 0.4f, true);
		menu.stampScorePrefab = Flat(Kit.Root("StampScore", true), 0.6f, 0.3f, true);
		Kit.Label("StampScoreText", menu.stampScorePrefab.transform);
		menu.stampMaterialPrefabs = Stamps.Select(Kit.Material).ToArray();

		GameObject hover = Flat(Kit.Root("Hover", true), 1.4f, 1.4f, false);
		GameObject[][] marks = Enumerable.Range(1, Seasons).Select(s => Marks(s, hover, false)).ToArray();
		GameObject[][] locked = Enumerable.Range(1, Seasons).Select(s => Marks(s, hover, true)).ToArray();
		menu.marksS1 = marks[0]; menu.marksS2 = marks[1]; menu.marksS3 = marks[2]; menu.marksS4 = marks[3];
		menu.marksS1Disabled = locked[0]; menu.marksS2Disabled = locked[1]; menu.marksS3Disabled = locked[2]; menu.marksS4Disabled = locked[3];

		menu.coverMeshes = new[] { Flat(OnBook("Cover", book, new Vector3(0, -0.02f, 0)), 16, 12, false).GetComponent<MeshRenderer>() };
		menu.pageMeshes = new[] {
			Flat(OnBook("PageLeft", book, new Vector3(-4, -0.01f, 0)), 7.8f, 11.6f, false).GetComponent<MeshRenderer>(),
			Flat(OnBook("PageRight", book, new Vector3(4, -0.01f, 0)), 7.8f, 11.6f, false).GetComponent<MeshRenderer>()
		};
		menu.classicCoverMaterial = Kit.Material("ClassicCover");
		menu.classicPageMaterial = Kit.Material("ClassicPage");
		menu.sandboxCoverMaterial = Kit.Material("SandboxCover");
		menu.sandboxPageMaterial = Kit.Material("SandboxPage");

		Material arrowHover = Kit.Material("ArrowHover");
		for (int s = 0; s < Seasons; s++)
		{
			float z = 4.2f - 2.8f * s;
			string number = (s + 1).ToString("D3");
			Flat(Kit.Child("Title", OnBook("Title" + number, book, new Vector3(0, 0.05f, z + 1)).transform), 3, 0.5f, false);
			PageTurner("Prev" + number, book, new Vector3(-7, 0.05f, z), s > 0, MenuLevelItem.ActionType.PrevPage, hover, arrowHover, menu);
			PageTurner("Next" + number, book, new Vector3(7, 0.05f, z), s < Seasons - 1, MenuLevelItem.ActionType.NextPage, hover, arrowHover, menu);
			for (int l = 0; l < Levels; l++)
			{
				int index = s * MarksOnPage + l;
				var at = new Vector3(-5 + 2 * l, 0.05f, z);
				OnBook(string.Format("Marka{0:D3}", index + 1), book, at);
				for (int k = 0; k < 3; k++)
					OnBook(string.Format("Stample{0:D3}", index * 3 + k + 1), book, at + new Vector3(0.45f * k - 0.45f, 0.01f, -0.85f));
			}
		}

		BuildUi(menu);
	}

	private static void BuildUi(MenuController menu)
	{
		RectTransform root = Kit.Ui("UI Root", null, 960, 540, 1920, 1080);
		var ui = root.Add<MenuUI>();
		ui.controller = menu;
		Button mode = Kit.Button("Mode", root, ui, "OnModeChanged", null, -760, 480);
		ui.modeImage = mode.image;
		ui.classicSprite = Kit.Sprite("ModeClassic");
		ui.sandboxSprite = Kit.Sprite("ModeSandbox");
		ui.classicText = Tip(Kit.Localized("ClassicLabel", root, "Classic", -880, 480), "Classic");
		ui.sandboxText = Tip(Kit.Localized("SandboxLabel", root, "Sandbox", -640, 480), "Sandbox");
		ui.versionLabel = Kit.Label("Version", root, "", -800, -510);
		Button options = Tip(Kit.Button("Options", root, menu, "MenuButtonClicked", null, 780, 480), "MenuButton");
		Kit.Localized("OptionsLabel", options.transform, "Settings");
		Button quit = Tip(Kit.Button("Quit", root, menu, "Quit", null, 880, 480), "Quit");
		Kit.Localized("QuitLabel", quit.transform, "Quit");
		menu.loadingText = Kit.Localized("LoadingLabel", root, "Loading", 0, -460);
		menu.loadingText.Add<Shadow>();
		ui.fader = Kit.Image("Fader", root, 0, 0, 1920, 1080);
		ui.fader.color = Color.black;
		ui.faderText = Kit.Localized("FaderLabel", ui.fader.transform, "Loading");
		ui.tooltipPrototype = UiPrefabs.Tooltip();
	}

	// Makes go a flat thing on the book, in the plane of the placeholder it lies on (x across, y up the page): a
	// renderer and, when solid, a box collider.
	private static GameObject Flat(GameObject go, float width, float height, bool solid)
	{
		var size = new Vector3(width, height, 0.02f);
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.localBounds = new Bounds(Vector3.zero, size);
		renderer.sharedMaterial = Kit.Material(go.name);
		if (solid)
			go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	// An object (a placeholder, a page) lying flat on the book: its -z faces the camera.
	private static GameObject OnBook(string name, GameObject book, Vector3 at)
	{
		GameObject go = Kit.Child(name, book.transform, at);
		go.transform.localRotation = Lying;
		return go;
	}

	// The six mark prefabs of a season: "Level_S_L" that opens level_S_L, or "Locked_S_L".
	private static GameObject[] Marks(int season, GameObject hover, bool locked)
	{
		return Enumerable.Range(1, Levels).Select(level =>
		{
			GameObject mark = Flat(Kit.Root((locked ? "Locked_" : "Level_") + season + "_" + level, true), 1.2f, 1.2f, true);
			if (!locked)
			{
				var item = mark.AddComponent<MenuLevelItem>();
				item.openLevelName = "level_" + season + "_" + level;
				item.hover = hover;
			}
			return mark;
		}).ToArray();
	}

	// "Next00N"/"Prev00N": MenuController shows and hides its first child with the page; the child turns the page
	// when there is one to turn to.
	private static void PageTurner(string name, GameObject book, Vector3 at, bool turns, MenuLevelItem.ActionType action, GameObject hover, Material hoverMaterial, MenuController menu)
	{
		GameObject arrow = Flat(Kit.Child(name.Substring(0, 4) + "Arrow", OnBook(name, book, at).transform), 0.8f, 0.8f, turns);
		if (!turns)
			return;
		var item = arrow.AddComponent<MenuLevelItem>();
		item.action = action;
		item.hover = hover;
		item.nextButtonHoverMat = hoverMaterial;
		item.menuController = menu;
	}

	private static T Tip<T>(T on, string text) where T : Component
	{
		on.Add<Tooltip>().text = text;
		return on;
	}

	// The book as the camera sees it: its cover, the visible marks (what a click on each does) and the stamps on them.
	public static string Describe()
	{
		GameObject cover = GameObject.Find("Cover");
		if (cover == null)
			return "";
		var visible = Host.Objects.Where(go => go.activeInHierarchy && go.renderer != null && go.renderer.enabled).ToList();
		var marks = visible.Where(go => go.name.StartsWith("Locked_")
			|| go.GetComponent<MenuLevelItem>() != null && go.GetComponent<MenuLevelItem>().action == MenuLevelItem.ActionType.OpenLevel)
			.Select(go => go.GetComponent<MenuLevelItem>() == null ? Plain(go) + " (locked)" : Plain(go) + " -> " + go.GetComponent<MenuLevelItem>().openLevelName);
		var turners = visible.Where(go => go.GetComponent<MenuLevelItem>() != null && go.GetComponent<MenuLevelItem>().action != MenuLevelItem.ActionType.OpenLevel)
			.Select(go => go.transform.parent.name + " -> " + go.GetComponent<MenuLevelItem>().action);
		var stamps = visible.Where(go => go.name == "Stamp")
			.Select(go => (go.GetComponentInChildren<Text>() != null ? "\"" + go.GetComponentInChildren<Text>().text + "\"" : Plain(go.renderer.sharedMaterial))
				+ " on " + go.transform.parent.name);
		return "book (" + cover.renderer.sharedMaterial.name + "): " + string.Join(", ", marks.Concat(turners).ToArray()) + "\n"
			+ "stamps: " + string.Join(", ", stamps.ToArray()) + "\n";
	}

	private static string Plain(Object o)
	{
		return o.name.Replace("(Clone)", "").Replace(" (Instance)", "");
	}
}
