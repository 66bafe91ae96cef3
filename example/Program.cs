using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Play does the engine's part for the game: it registers a builder for each scene the game loads, starts on the
// menu (or on the scene named on its command line), reads commands from standard input, drives the frames and
// shows what the screen would show. Type "help" for the commands.
static class Program
{
	static int Main(string[] args)
	{
		Scenes.Register();
		var session = new Session(Console.Out);
		session.Load(args.FirstOrDefault(a => !a.StartsWith("--")) ?? Scenes.Menu);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!session.Run(line))
				break;
		}
		return 0;
	}
}

public static class Scenes
{
	public const string Menu = Game.MenuLevel;

	public static void Register()
	{
		Host.RegisterScene(Menu, MenuScene.Build);
		for (int season = 1; season <= 4; season++)
			for (int level = 1; level <= 6; level++)
			{
				int s = season, l = level;
				Host.RegisterScene(LevelScene.Name(s, l), () => LevelScene.Build(s, l));
			}
	}
}

// The commands: what a player does (and sees) through the engine.
public class Session
{
	public const string Help =
		"load SCENE | step N | mouse X Y | mouse NAME | at CX CY (mouse onto a cell) | press [left|right] | release [left|right]\n" +
		"key KEYCODE | scroll AMOUNT | click NAME (nearest the mouse) | set NAME VALUE (a slider) | show | quit";

	private readonly System.IO.TextWriter _out;

	public Session(System.IO.TextWriter output)
	{
		_out = output;
	}

	public void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.SetMousePosition(new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2));
		Host.Step();
	}

	// Runs one command line; false on quit.
	public bool Run(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		try
		{
			switch (words[0].ToLowerInvariant())
			{
				case "load": Load(words[1]); break;
				case "step": Host.Step(words.Length > 1 ? int.Parse(words[1]) : 1); break;
				case "mouse": Mouse(words.Length == 2 ? ScreenPosition(Find(words[1])) : new Vector3(Number(words[1]), Number(words[2]), 0)); break;
				case "at": At(int.Parse(words[1]), int.Parse(words[2])); break;
				case "press": Press(Button(words), true); break;
				case "release": Press(Button(words), false); break;
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
				case "scroll": Host.Scroll(Number(words[1])); Host.Step(); break;
				case "click": Click(words[1]); break;
				case "set": Set(words[1], Number(words[2])); break;
				case "show": _out.Write(Show()); break;
				case "quit": return false;
				default: _out.WriteLine(Help); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			_out.WriteLine("? " + line.Trim() + (e is ArgumentException ? ": " + e.Message : "") + "\n" + Help);
		}
		_out.Flush();
		return true;
	}

	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	private static int Button(string[] words)
	{
		return words.Length > 1 && words[1].ToLowerInvariant() == "right" ? 1 : 0;
	}

	private readonly HashSet<EventTrigger> _hovered = new HashSet<EventTrigger>();

	// The mouse moves; UI elements under it get pointer enter and exit, as the event system sends them.
	public void Mouse(Vector3 position)
	{
		Host.SetMousePosition(position);
		var corners = new Vector3[4];
		var data = new PointerEventData { position = position };
		foreach (GameObject go in Host.Objects)
		{
			EventTrigger trigger = go.GetComponent<EventTrigger>();
			if (trigger == null || !(go.transform is RectTransform))
				continue;
			((RectTransform)go.transform).GetWorldCorners(corners);
			bool over = go.activeInHierarchy && position.x >= corners[0].x && position.x <= corners[2].x && position.y >= corners[0].y && position.y <= corners[2].y;
			if (over && _hovered.Add(trigger))
				trigger.OnPointerEnter(data);
			else if (!over && _hovered.Remove(trigger))
				trigger.OnPointerExit(data);
		}
		Host.Step();
	}

	// The mouse onto the centre of cell (x, y).
	public void At(int x, int y)
	{
		Cell cell = The.Game != null && The.Game.World != null ? The.Game.World.GetCell(x, y) : null;
		if (cell == null)
			throw new ArgumentException("no cell " + x + " " + y);
		Mouse(Camera.main.WorldToScreenPoint(cell.Bounds.center));
	}

	// A mouse button down or up: over the map it is what the level's full-screen event trigger hands UIRoot.
	public void Press(int button, bool down)
	{
		var data = new PointerEventData { button = (PointerEventData.InputButton)button, position = Input.mousePosition };
		GameObject map = GameObject.Find("Screen");
		EventTrigger screen = map != null ? map.GetComponent<EventTrigger>() : null;
		if (down)
		{
			Host.SetMouseButton(button, true);
			if (screen != null)
				screen.OnPointerDown(data);
		}
		else
		{
			if (screen != null)
				screen.OnPointerUp(data);
			Host.SetMouseButton(button, false);
		}
		Host.Step();
	}

	public void Key(KeyCode key)
	{
		Host.KeyUp(key);
		Host.Step();
	}

	// Clicks the active object of that name nearest the mouse: a button, a toggle, an event trigger, or a 3D object.
	public void Click(string name)
	{
		GameObject target = Find(name);
		var data = new PointerEventData { position = Input.mousePosition };
		if (target.transform is RectTransform)
		{
			// Every click handler on the object gets it, as the event system sends it.
			foreach (var button in target.GetComponents<UnityEngine.UI.Button>())
				button.OnPointerClick(data);
			foreach (var toggle in target.GetComponents<Toggle>())
				toggle.OnPointerClick(data);
			foreach (var trigger in target.GetComponents<EventTrigger>())
				trigger.OnPointerClick(data);
		}
		else
		{
			Host.SetMousePosition(ScreenPosition(target.collider != null ? target.collider.bounds.center : target.transform.position));
			Host.Step();
			Host.SetMouseButton(0, true);
			Host.Step();
			Host.SetMouseButton(0, false);
		}
		Host.Step();
	}

	public void Set(string name, float value)
	{
		Slider slider = Find(name).GetComponent<Slider>();
		if (slider == null)
			throw new ArgumentException(name + " is not a slider");
		slider.value = value;
		Host.Step();
	}

	private static GameObject Find(string name)
	{
		GameObject best = null;
		float distance = float.MaxValue;
		foreach (GameObject go in Host.Objects)
		{
			if (!go.activeInHierarchy || (go.name != name && go.name != name + "(Clone)"))
				continue;
			float d = (ScreenPosition(go) - Input.mousePosition).sqrMagnitude;
			if (d < distance)
			{
				best = go;
				distance = d;
			}
		}
		if (best == null)
			throw new ArgumentException("nothing named " + name + " on screen");
		return best;
	}

	private static Vector3 ScreenPosition(GameObject go)
	{
		return go.transform is RectTransform ? go.transform.position : ScreenPosition(go.transform.position);
	}

	private static Vector3 ScreenPosition(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		p.z = 0;
		return p;
	}

	// An icon over the map is named with the cell it stands over.
	private static string Named(GameObject go)
	{
		float distance;
		Ray ray = Camera.main.ScreenPointToRay(go.transform.position);
		if (UIRoot.instance == null || !Under(go.transform, UIRoot.instance.iconsLayer)
			|| !new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance) || The.Game.World.GetCellAtPoint(ray.GetPoint(distance)) == null)
			return go.name;
		Cell cell = The.Game.World.GetCellAtPoint(ray.GetPoint(distance));
		Image image = go.GetComponent<Image>();
		return go.name + "@" + cell.X + "," + cell.Y + (image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "");
	}

	private static bool Under(Transform transform, Transform parent)
	{
		for (; transform != null; transform = transform.parent)
			if (transform == parent)
				return true;
		return false;
	}

	// What the screen shows: the active UI texts, the buttons, and the map of the level (or the menu's book).
	public string Show()
	{
		var text = new StringBuilder();
		text.AppendLine("== " + Application.loadedLevelName);
		foreach (GameObject go in Host.Objects)
		{
			Text label = go.GetComponent<Text>();
			if (go.activeInHierarchy && label != null && label.enabled && label.color.a > 0f && !string.IsNullOrEmpty(label.text) && go.transform is RectTransform)
				text.AppendLine(Named(go) + ": " + label.text.Replace("\n", " / "));
		}
		var buttons = Host.Objects.Where(go => go.activeInHierarchy && go.GetComponent<Selectable>() != null)
			.Select(go => Named(go) + (go.GetComponent<Selectable>().interactable ? "" : " (off)")
				+ (go.GetComponent<Toggle>() != null && go.GetComponent<Toggle>().isOn ? " (on)" : "")
				+ (go.GetComponent<Slider>() != null ? " = " + go.GetComponent<Slider>().value.ToString("0.##", CultureInfo.InvariantCulture) : ""));
		text.AppendLine("buttons: " + string.Join(", ", buttons.Distinct().ToArray()));
		if (UIRoot.instance != null)
		{
			// Pictures over the map that are not buttons: countdowns, the semaphore.
			var signs = Host.Objects.Where(go => go.activeInHierarchy && go.GetComponent<Image>() != null && go.GetComponent<Selectable>() == null
				&& go.name != "Background" && Under(go.transform, UIRoot.instance.iconsLayer)).Select(Named);
			text.AppendLine("signs: " + string.Join(", ", signs.ToArray()));
		}
		if (The.Game != null && The.Game.World != null && Application.loadedLevelName != Scenes.Menu)
			text.Append(MapView.Draw(The.Game));
		else
			text.Append(MenuScene.Describe());
		return text.ToString();
	}
}
