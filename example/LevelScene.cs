/*
 * Builds one playable level scene from code. Build turns a season and level into a row of the
 * per-level tables. It then creates the Game, the camera and its bounds, the shared resource
 * prefabs, the UI root, audio, the city buildings and the map, and last the level's objectives and
 * special set pieces. Later steps reach what earlier ones made by reference or by object name
 * (GameObject.Find on depot names, FindObjectsOfType on depots), so the order in Build has to be
 * kept. Cells become world positions through CellCenter, and depot colours travel as initials
 * whose place in ColourInitials is the Depot.DepotColor value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The scenes level_S_L: one small map for every level, holding what the level's scripts look up, with the
// special objects of the tutorial, the sandbox levels, Baikonur, the stadium and Yamato.
static partial class LevelScene
{
	/// <summary>
	/// World units per map cell; CellCenter, the camera and the camera limiter all scale by it.
	/// </summary>
	const float CellSize = 2.5f;
	/// <summary>
	/// Map size in cells; every cell used below stays within 0..25 across and 0..15 in depth.
	/// </summary>
	const int Width = 26, Height = 16;

	// Depot colours by initial, in Depot.DepotColor order.
	const string ColourInitials = "RNVTGYBO";

	// Each level's depots: the first colours its LevelSettings price table names (level_4_6 has none).
	static readonly string[] Colours = {
		"RYN", "TBRY", "NOYV", "TNYO", "NTOV", "TOVYNRGB",
		"TYNR", "NYRO", "YVNT", "YNOT", "VRYT", "YRNOTVGB",
		"RNVT", "RYBT", "YROVTBGN", "RVOY", "TBRV", "RTVNYBGO",
		"YNOT", "RVOY", "RTVN", "RTVN", "RTVN", "RNYT" };

	// The earliest year of each level's trains.
	static readonly int[] StartYears = {
		1830, 1830, 1825, 1837, 1837, 1830,
		1825, 1837, 1837, 1915, 1915, 1855,
		1890, 1890, 1925, 1925, 1945, 1818,
		1885, 1825, 1945, 1945, 1999, 1900 };

	// Where depots stand (cell, facade), the first ones used first.
	static readonly int[,] DepotSpots = {
		{ 1, 11, (int)CellAligned.FacadeDirection.East }, { 24, 11, (int)CellAligned.FacadeDirection.West },
		{ 13, 1, (int)CellAligned.FacadeDirection.North }, { 13, 14, (int)CellAligned.FacadeDirection.South },
		{ 1, 4, (int)CellAligned.FacadeDirection.East }, { 24, 4, (int)CellAligned.FacadeDirection.West },
		{ 7, 14, (int)CellAligned.FacadeDirection.South }, { 19, 1, (int)CellAligned.FacadeDirection.North } };

	// Objectives by level number (1..5): kind and value; the fifth level keeps the best score instead.
	static readonly LevelBonus.Kind[][] Objectives = {
		new[] { LevelBonus.Kind.NoCrashes, LevelBonus.Kind.CollectMoney },
		new[] { LevelBonus.Kind.RailsPainted, LevelBonus.Kind.NoWrongCities },
		new[] { LevelBonus.Kind.AdvancedTrains, LevelBonus.Kind.SpendMoney, LevelBonus.Kind.DoNotDestroyObjects },
		new[] { LevelBonus.Kind.DestroyObjects, LevelBonus.Kind.NoTrainControl, LevelBonus.Kind.NoRailsRemoving },
		new LevelBonus.Kind[0] };
	/// <summary>
	/// Kinds not listed here, such as NoCrashes or NoWrongCities, get a value of 0, because
	/// TryGetValue in Build leaves the default when the key is missing.
	/// </summary>
	static readonly Dictionary<LevelBonus.Kind, int> ObjectiveValues = new Dictionary<LevelBonus.Kind, int> {
		{ LevelBonus.Kind.CollectMoney, 10000 }, { LevelBonus.Kind.RailsPainted, 12 }, { LevelBonus.Kind.AdvancedTrains, 1 },
		{ LevelBonus.Kind.SpendMoney, 8000 }, { LevelBonus.Kind.DoNotDestroyObjects, 3000 }, { LevelBonus.Kind.DestroyObjects, 1000 } };

	/// <summary>
	/// For example, season 2, level 5 gives level_2_5.
	/// </summary>
	public static string Name(int season, int level)
	{
		return "level_" + season + "_" + level;
	}

	/// <summary>
	/// Cell (x, y) maps to x * 2.5 across and y * 2.5 in depth on the ground plane, so cell (24,
	/// 11) is at (60, 0, 27.5).
	/// </summary>
	public static Vector3 CellCenter(int x, int y)
	{
		return new Vector3(x * CellSize, 0, y * CellSize);
	}

	public static void Build(int season, int level)
	{
		// Seasons and levels count from 1, with six levels a season: season 2, level 5 gives 6 + 4
		// = 10, the row used in Colours and StartYears; those tables hold 24 rows, so seasons 1 to
		// 4.
		int index = (season - 1) * 6 + level - 1;
		// Sandbox levels are each season's sixth level plus level_3_3 (index 14); Map gives them
		// every depot spot, delayed groups and a scripted road map.
		bool sandbox = level == 6 || (season == 3 && level == 3);

		var game = Kit.Root("Game").AddComponent<Game>();
		game.config.cellSize = CellSize;
		game.config.worldWidth = Width;
		game.config.worldHeight = Height;
		game.config.startYear = StartYears[index];
		game.config.levelLength = 480f;

		var camera = Kit.Root("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		// Over the middle of the map across (26 * 2.5 / 2 = 32.5), 40 units up and 8 behind the
		// first row, tilted 60 degrees down.
		camera.transform.position = new Vector3(Width * CellSize * 0.5f, 40f, -8f);
		camera.transform.rotation = Quaternion.Euler(60f, 0, 0);
		var limiter = Kit.Root("CameraLimiter").AddComponent<CameraLimiter>();
		// Centred on (25 * 2.5 / 2, 15 * 2.5 / 2) = (31.25, 18.75) and scaled to 24 * 2.5 = 60 by
		// 14 * 2.5 = 35, two cells fewer than the map each way.
		limiter.transform.position = new Vector3((Width - 1) * CellSize * 0.5f, 0, (Height - 1) * CellSize * 0.5f);
		limiter.transform.localScale = new Vector3((Width - 2) * CellSize, 1, (Height - 2) * CellSize);

		// UiRoot has to run before the set pieces, whose semaphores hang their icons on
		// ui.iconsLayer, and Map before Baikonur and Yamato, which look up the depots it makes.
		Resources();
		UIRoot ui = UiRoot();
		Audio();
		Cities();
		Map(index, sandbox);
		// Level_1_1 (index 0) gets no objectives, level 5 has an empty list and sixth levels skip
		// this; every other level gets one LevelBonus object per kind in Objectives.
		if (level < 6)
			foreach (LevelBonus.Kind kind in index == 0 ? new LevelBonus.Kind[0] : Objectives[level - 1])
			{
				var bonus = Kit.Root("Objective" + kind).AddComponent<LevelBonus>();
				bonus.kind = kind;
				ObjectiveValues.TryGetValue(kind, out bonus.value);
			}
		Kit.Root("Bankruptcy").AddComponent<DefeatLimiterZeroBalance>();
		if (index == 0)
			Tutorial();
		if (season == 2 && level == 5)
			Baikonur(ui);
		if (season == 4 && level == 2)
			Kit.Animations(Kit.Root("Stadium"), 20f, "Wait", "Clip0", "Clip1").Add<StadiumLevel>().animationsCount = 3;
		if (season == 4 && level == 6)
			Yamato(ui, game.config.startYear);
	}

	/// <summary>
	/// A scene body, never parented, at the cell's point; with asset set it becomes a prefab
	/// instead.
	/// </summary>
	static GameObject Thing(string name, int x, int y, Vector3 size, bool asset = false)
	{
		return Kit.Body(name, null, CellCenter(x, y), size, asset);
	}

	/// <summary>
	/// A prefab body at the origin carrying a T, the form used for prefab lists such as city
	/// buildings and village blockers.
	/// </summary>
	static T Prefab<T>(string name, Vector3 size) where T : Component
	{
		return Kit.Body(name, null, Vector3.zero, size, true).AddComponent<T>();
	}

	// Trains, wagons, effects and the looks of rails, as ResourceRefs holds them.
	static void Resources()
	{
		var refs = Kit.Root("ResourceRefs").AddComponent<ResourceRefs>();
		// Six trains, each faster than the last: maxSpeed runs from 2 for Train0 to 2 + 0.25 * 5 =
		// 3.25 for Train5.
		refs.trains = Enumerable.Range(0, 6).Select(i => {
			var train = Vehicle<Train>("Train" + i);
			train.maxSpeed = 2f + 0.25f * i;
			train.acceleration = 0.5f;
			train.breakes = 2.5f;
			train.departureSound = Kit.Clip("Departure");
			train.breakesSound = Kit.Clip("Breakes");
			var smoke = Kit.Child("Smoke", train.transform);
			smoke.AddComponent<ParticleSystem>();
			return train;
		}).ToArray();
		// One wagon prefab per distinct VagonType value except None; Distinct drops enum names
		// sharing a value, so no value gets two prefabs.
		refs.vagons = Enum.GetValues(typeof(VagonType)).Cast<VagonType>().Distinct().Where(t => t != VagonType.None)
			.Select(t => { var vagon = Vehicle<Vagon>("Wagon" + t); vagon.vagonType = t; return vagon; }).ToArray();
		refs.explosion = Kit.Root("Explosion", true);
		refs.explosion.AddComponent<ParticleSystem>();
		refs.bulldoser = Kit.Body("Bulldozer", null, Vector3.zero, Vector3.one, true);
		refs.crane = Kit.Root("Crane", true);
		Kit.Animations(refs.crane, 2f, "Small", "Medium", "Large");
		refs.crater = Kit.Root("Crater", true);
		// The Loop clip is added after Show, so Show stays the crater's default clip.
		Kit.Animations(refs.crater, 1f, "Show").AddClip(Kit.Animation("Loop", 1f, WrapMode.Loop), "Loop");
		refs.crater.AddComponent<BrokenRails>();
		refs.tintMaterial = Kit.Material("Tint");
		refs.gridMaterial = Kit.Material("Grid");
		// Each rail look is a pair from Looks: a straight piece, then a bend.
		refs.rails = Looks("Rail");
		refs.railsBluePrint = Looks("RailBlueprint");
		refs.railsRedPrint = Looks("RailRedprint");
		refs.arrows = new[] { Kit.Root("Arrow", true) };
		refs.usedArrows = new[] { Kit.Root("ArrowUsed", true) };
	}

	static GameObject[] Looks(string name)
	{
		return new[] { Kit.Root(name, true), Kit.Root(name + "Bend", true) };
	}

	// A wagon's model lies along its local y (Vagon turns it by -90 degrees about x), its pivot in the middle.
	static T Vehicle<T>(string name) where T : Vagon
	{
		GameObject go = Kit.Body(name, null, Vector3.zero, new Vector3(0.8f, 2.2f, 2.2f), true);
		// Body centres the box half its height above the pivot; the box is moved back onto the
		// pivot here to match the model.
		go.GetComponent<BoxCollider>().center = Vector3.zero;
		go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	static void Audio()
	{
		var audio = Kit.Root("CommonAudio").AddComponent<CommonAudio>();
		// Each public AudioClip field of CommonAudio gets a blank clip named after the field, so
		// new clip fields need no change here.
		foreach (var field in typeof(CommonAudio).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(audio, Kit.Clip(field.Name));
	}

	// CityManager and the buildings a city grows with.
	static void Cities()
	{
		var manager = Kit.Root("CityManager").AddComponent<CityManager>();
		// Block is the only building with a start year (1900) and Villa the only one with a rare
		// value (2); the rest use 0.
		manager.cityObjects = new List<CityObject> {
			Building("Cottage", 800, 0), Building("House", 1500, 0), Building("Shop", 3000, 0),
			Building("Villa", 6000, 0, 2), Building("Block", 9000, 1900) };
	}

	static CityObject Building(string name, int price, int startYear, int rare = 0)
	{
		var building = Prefab<CityObject>(name, new Vector3(2f, 2f, 2f));
		// CellAligned is read right after CityObject is added, so the object is expected to carry
		// one by then; buildings keep a straight facing.
		building.GetComponent<CellAligned>().slightlyRotated = false;
		building.startYear = startYear;
		building.rare = rare;
		// Demolishing the building costs its price as penalty.
		building.gameObject.AddComponent<Deletable>().penalty = price;
		return building;
	}

	static Deletable Tree(bool asset = false, int x = 0, int y = 0)
	{
		// With asset false the tree stands in the scene at cell (x, y); with asset true it is a
		// prefab for the Foliage and RandomArea lists, and x, y stay 0.
		GameObject tree = Thing("Tree", x, y, new Vector3(1f, 3f, 1f), asset);
		tree.AddComponent<SpecialObject>().type = SpecialObject.Type.Tree;
		var deletable = tree.AddComponent<Deletable>();
		deletable.penalty = 150;
		return deletable;
	}

	// The map: depots, the level's own rails, trees, houses, a rock, a factory, a forest and a village.
	static void Map(int index, bool sandbox)
	{
		string colours = Colours[index];
		// The fourth level: its fourth depot in each of the groups A to D that the shuffler hands out, at a spot of its own.
		bool delayedDepot = !sandbox && index % 6 == 3;
		// Sandbox levels use all 8 spots, the fourth level 7 (three depots plus four delayed
		// ones), and the rest one depot per colour initial.
		int count = sandbox ? DepotSpots.GetLength(0) : delayedDepot ? 7 : colours.Length;
		for (int i = 0; i < count; i++)
		{
			// The fourth level repeats its fourth colour for depots 3 to 6: for level_1_4, "TNYO"
			// gives T, N, Y, then O four times. Elsewhere the index wraps on the colour string, so
			// level_4_6's four initials fill its eight sandbox spots twice.
			GameObject depot = Depot(i, colours[delayedDepot ? Math.Min(i, 3) : i % colours.Length]);
			if (sandbox || (delayedDepot && i >= 3))
			{
				var delayed = depot.AddComponent<DelayedObject>();
				// Each delayed depot gets a bit of its own: sandbox depots 1, 2, 4 ... 128 by
				// spot, and the fourth level's depots 3 to 6 the bits 1, 2, 4 and 8.
				delayed.groupId = sandbox ? 1 << i : 1 << (i - 3);
			}
		}
		// A short premade east-west line leading from the first depot spot at (1, 11).
		Rails(2, 11, Dir.E | Dir.W);
		Rails(3, 11, Dir.E | Dir.W);
		// The two trees and the house at (17, 11) stand on row 11 between the first two depot
		// spots; inTheWay keeps them in that order for the sandbox links.
		var inTheWay = new List<GameObject> { Tree(false, 6, 11).gameObject, Tree(false, 7, 11).gameObject };
		Tree(false, 8, 10);
		GameObject cow = Thing("Cow", 20, 10, new Vector3(1f, 1f, 1f));
		cow.AddComponent<SpecialObject>().type = SpecialObject.Type.Animal;
		cow.AddComponent<Deletable>().penalty = 300;
		// Building makes a House prefab, and Placed puts a scene copy of it on the map.
		inTheWay.Add(Placed(Building("House", 1500, 0).gameObject, 17, 11));
		Thing("Rock", 12, 11, new Vector3(2f, 2f, 2f)).AddComponent<Undeletable>();
		var factory = Thing("Factory", 1, 12, new Vector3(2f, 2f, 2f)); // beside the first depot
		factory.AddComponent<CityObject>();
		factory.GetComponent<CellAligned>().slightlyRotated = false;
		factory.AddComponent<Production>().vagonType = VagonType.Cargo;

		var forest = Kit.Root("Forest").AddComponent<Foliage>();
		forest.transform.position = CellCenter(19, 7);
		forest.type = FoliageType.Round;
		forest.size = new Vector3(10f, 10f);
		forest.density = 0.05f;
		forest.prefabs = new List<GameObject> { Tree(true).gameObject };

		var village = Kit.Root("Village").AddComponent<RandomArea>();
		village.transform.position = CellCenter(6, 7);
		// The village covers 4 by 3 cells from cell (6, 7); RandomArea is expected to bring the
		// CellAligned read here.
		village.GetComponent<CellAligned>().width = 4;
		village.GetComponent<CellAligned>().height = 3;
		village.blockers = new List<Undeletable> { Prefab<Undeletable>("Boulder", new Vector3(2f, 2f, 2f)) };
		village.blockedCellCount = 1;
		village.fillers = new List<GameObject> { Tree(true).gameObject, Building("Hut", 3000, 0).gameObject };
		village.cheapFilledCellCount = 3;
		village.averageFilledCellCount = 2;

		if (sandbox)
		{
			var cities = Kit.Root("Cities");
			cities.AddComponent<DelayedCityObjectSheduler>();
			// The scheduler type is chosen by name: Sandbox3_3 for level_3_3, otherwise one per
			// season, e.g. index 11 gives 11 / 6 + 1 = 2, Sandbox2.
			string scheduler = index == 14 ? "Sandbox3_3" : "Sandbox" + (index / 6 + 1);
			// The type is looked up by that name in the assembly holding Sandbox1.
			cities.AddComponent(typeof(Sandbox1).Assembly.GetType(scheduler));
			GameObject bridge = Thing("Bridge", 13, 7, new Vector3(2f, 0.5f, 2f));
			bridge.AddComponent<CellAligned>();
			bridge.AddComponent<Bridge>();
			// The bridge shares delayed group bit 1 with the sandbox depot on spot 0.
			bridge.AddComponent<DelayedObject>().groupId = 1;
			Kit.Child("BridgeRails", bridge.transform).AddComponent<PremadeRails>().Mask = Dir.N | Dir.S;
			// The road map between the first two depots: what stands on the way chosen is cleared at the start.
			Waypoint west = Waypoint(1, 11, GameObject.Find("Depot" + (Depot.DepotColor)ColourInitials.IndexOf(colours[0])));
			// West and east sit on spots 0 and 1, which hold colours[0] and colours[1]; each
			// waypoint finds its depot by the name Depot gave it.
			Waypoint east = Waypoint(24, 11, GameObject.Find("Depot" + (Depot.DepotColor)ColourInitials.IndexOf(colours[1])));
			Waypoint middle = Waypoint(12, 9, null);
			// West-middle carries the two trees and middle-east the house; GetRange(0, 2) and
			// GetRange(2, 1) depend on the order inTheWay was filled in.
			Kit.Root("SandboxLevel").AddComponent<SandboxLevel>().links = new List<SandboxLevel.WaypointLink> {
				new SandboxLevel.WaypointLink { a = west, b = middle, relatedObjects = inTheWay.GetRange(0, 2) },
				new SandboxLevel.WaypointLink { a = middle, b = east, relatedObjects = inTheWay.GetRange(2, 1) } };
		}
		else if (index % 6 == 3)
		{
			// A city that appears with a delayed group, and a house that appears on its own time.
			var cities = Kit.Root("Cities");
			// One item with a delay of 90 and group mask 1 | 2 = 3, the bits of the first two
			// delayed depots.
			cities.AddComponent<DelayedCityObjectSheduler>().items = new List<DelayedCityObjectSheduler.Item> {
				new DelayedCityObjectSheduler.Item { delay = 90f, groupMask = 1 | 2 } };
			cities.AddComponent<DelayedGroupsShuffler>();
			GameObject mansion = Placed(Building("Mansion", 2000, 0).gameObject, 10, 4);
			var delayed = mansion.AddComponent<DelayedObject>();
			delayed.showWithGroup = false;
			delayed.delay = 45f;
		}
	}

	static Waypoint Waypoint(int x, int y, GameObject depot)
	{
		var waypoint = Kit.Root("Waypoint").AddComponent<Waypoint>();
		waypoint.transform.position = CellCenter(x, y);
		// Middle waypoints pass null and get no depot.
		waypoint.depot = depot != null ? depot.GetComponent<Depot>() : null;
		return waypoint;
	}

	static GameObject Placed(GameObject prefab, int x, int y)
	{
		// Instantiate adds a (Clone) suffix to the copy's name, so the prefab's name is put back.
		var go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		go.transform.position = CellCenter(x, y);
		return go;
	}

	static GameObject Depot(int spot, char colour)
	{
		// The initial's place in ColourInitials is the DepotColor value, e.g. 'V' at position 2
		// gives value 2; the object is named Depot plus that colour's enum name, which Map and
		// Baikonur later search for.
		var color = (Depot.DepotColor)ColourInitials.IndexOf(colour);
		GameObject depot = Thing("Depot" + color, DepotSpots[spot, 0], DepotSpots[spot, 1], new Vector3(2f, 2f, 2f));
		var aligned = depot.AddComponent<CellAligned>();
		// The third column of DepotSpots gives the facade, which faces into the map from each edge
		// spot.
		aligned.direction = (CellAligned.FacadeDirection)DepotSpots[spot, 2];
		aligned.slightlyRotated = false;
		depot.AddComponent<CityObject>();
		depot.AddComponent<Depot>().color = color;
		depot.AddComponent<Departator>();
		return depot;
	}

	static PremadeRails Rails(int x, int y, int mask)
	{
		var rails = Kit.Root("Rails").AddComponent<PremadeRails>();
		rails.transform.position = CellCenter(x, y);
		rails.Mask = mask;
		return rails;
	}

	static void Tutorial()
	{
		// Built only for level_1_1; the two dialog prefabs differ only in the video player frame.
		var tutorial = Kit.Root("Tutorial").AddComponent<TutorialUI>();
		tutorial.videoDialogPrefab = TutorialDialog("TutorialVideo", true);
		tutorial.imageDialogPrefab = TutorialDialog("TutorialImage", false);
		tutorial.movie1 = Movie("Movie1");
		tutorial.movie2 = Movie("Movie2");
		tutorial.movie3 = Movie("Movie3");
		tutorial.movie4 = Movie("Movie4");
		tutorial.path1 = Thing("HintPath1", 5, 11, new Vector3(2f, 0.1f, 2f));
		tutorial.path2 = Thing("HintPath2", 10, 12, new Vector3(2f, 0.1f, 2f));
		tutorial.tooltipPrototype = UiPrefabs.Tooltip();
	}

	static Material Movie(string name)
	{
		Material movie = Kit.Material(name);
		movie.mainTexture = new MovieTexture { name = name };
		return movie;
	}

	static TutorialDialog TutorialDialog(string name, bool video)
	{
		RectTransform root = Kit.UiPrefab(name);
		var dialog = root.Add<TutorialDialog>();
		// A full-screen 1920 by 1080 image behind the 600 by 400 window.
		dialog.shader = Kit.Image("Shader", root, 0, 0, 1920, 1080);
		dialog.window = Kit.Ui("Window", root, 0, 0, 600, 400);
		dialog.label = Kit.Label("TutorialText", dialog.window);
		if (video)
			dialog.playerFrame = Kit.Ui("Player", dialog.window, 0, 50, 320, 240);
		dialog.frame = new Texture2D(4, 4);
		// Wired as a persistent listener to OnCloseButtonClick on the dialog itself, so the link
		// is part of the prefab.
		Kit.Button("TutorialClose", dialog.window, dialog, "OnCloseButtonClick", null, 250, -170);
		return dialog;
	}

	// Baikonur: special trains come in from the south edge to the launch depot; their arrivals launch the rocket.
	static void Baikonur(UIRoot ui)
	{
		// Built only for level_2_5; crashing a special train is a defeat condition here.
		Kit.Root("SpecialTrainCrashed").AddComponent<DefeatLimiterSpecialTrainCrashed>();
		// Marks cell (8, 0) on the south edge; its CellAligned serves both as the level's
		// startPoint and as the semaphore's reverse cell.
		GameObject track = Thing("LaunchTrack", 8, 0, new Vector3(0.5f, 0.5f, 0.5f));
		var start = track.AddComponent<CellAligned>();
		Rails(8, 0, Dir.N | Dir.S);
		Rails(8, 1, Dir.N | Dir.S);
		var level = Kit.Root("Cosmodrome").AddComponent<BaikonurLevel>();
		// Depends on Map having made a depot of that name from an initial in level_2_5's colours.
		Depot destination = GameObject.Find("DepotViolet").GetComponent<Depot>();
		level.specialTrains = new List<BaikonurLevel.SpecialTrainInfo> {
			new BaikonurLevel.SpecialTrainInfo { time = 60f, destination = destination, vagonsType = new List<VagonType> { VagonType.Cargo }, reward = 5000f },
			new BaikonurLevel.SpecialTrainInfo { time = 180f, destination = destination, vagonsType = new List<VagonType> { VagonType.Cargo, VagonType.Cargo }, reward = 8000f } };
		level.rocket = Thing("Rocket", 22, 7, new Vector3(2f, 8f, 2f));
		Kit.Animations(level.rocket, 2f, "stage1", "stage2");
		level.rocketSoundSource = level.rocket.AddComponent<AudioSource>();
		level.rocketSound = Kit.Clip("Rocket", 3f);
		level.particles = Kit.Child("RocketFire", level.rocket.transform).AddComponent<ParticleSystem>();
		level.particles.gameObject.SetActive(false);
		level.startPoint = start;
		// The semaphore stands one cell in, at (8, 1), next to where trains enter.
		level.notifier = Semaphore(ui, 8, 1, start);
	}

	// Yamato: trains come in from off screen on the west edge in their years; those going back out are reversed.
	static void Yamato(UIRoot ui, float startYear)
	{
		GameObject line = Thing("EastLine", 0, 7, new Vector3(0.5f, 0.5f, 0.5f));
		var start = line.AddComponent<CellAligned>();
		start.direction = CellAligned.FacadeDirection.East;
		Rails(0, 7, Dir.E | Dir.W);
		Rails(1, 7, Dir.E | Dir.W);
		// animationsCount matches the two clips added, Wait and Clip0.
		var yamato = Kit.Animations(Kit.Root("Yamato"), 20f, "Wait", "Clip0").Add<YamatoLevel>();
		yamato.animationsCount = 2;
		yamato.startCell = start;
		yamato.trainTypeIndex = 3;
		yamato.vagonType = VagonType.PassengerJap4;
		// Every depot Map built is a destination.
		yamato.destinations = UnityEngine.Object.FindObjectsOfType<Depot>();
		// Offsets from the level's start year: with 1900 for level_4_6, trains come in at 1900.5,
		// 1902 and 1904.
		yamato.trainSpawnYears = new[] { startYear + 0.5f, startYear + 2f, startYear + 4f };
		yamato.trainNotifier = Semaphore(ui, 1, 7, start);
	}

	/// <summary>
	/// Each semaphore's icon goes on the UI's icons layer with a light image inside it, and reverse
	/// is handed over as the cell it reverses to.
	/// </summary>
	static OutOfScreenTrainLimiter Semaphore(UIRoot ui, int x, int y, CellAligned reverse)
	{
		var limiter = Kit.Root("Semaphore").AddComponent<OutOfScreenTrainLimiter>();
		limiter.transform.position = CellCenter(x, y);
		limiter.left = Kit.Sprite("SemaphoreLeft");
		limiter.right = Kit.Sprite("SemaphoreRight");
		limiter.uiObject = Kit.Ui("SemaphoreIcon", ui.iconsLayer);
		limiter.image = Kit.Image("SemaphoreLight", limiter.uiObject);
		limiter.reverseCellAligned = reverse;
		return limiter;
	}
}
