using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Play's way of making what a Unity scene or prefab would hold: objects, UI elements wired as the editor would
// wire them, and blank art (sprites, clips, materials) standing for the missing one.
static class Kit
{
	// A root object: in the scene, or a prefab (an asset) when asset is set.
	public static GameObject Root(string name, bool asset = false)
	{
		return asset ? Host.Prefab(name) : new GameObject(name);
	}

	// A child; under a prefab it is part of the prefab.
	public static GameObject Child(string name, Transform parent, Vector3 localPosition = default(Vector3))
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	// A UI element: a RectTransform of the given size, at a position in its parent (pixels).
	public static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 30)
	{
		var go = new GameObject(name, typeof(RectTransform));
		var rect = (RectTransform)go.transform;
		if (parent != null)
			rect.SetParent(parent, false);
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	// A prefab that is a UI element.
	public static RectTransform UiPrefab(string name, float width = 400, float height = 300)
	{
		var rect = Host.Prefab(name).AddComponent<RectTransform>();
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	public static T Add<T>(this Component on) where T : Component
	{
		return on.gameObject.AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
	{
		var label = Ui(name, parent, x, y, 200, 24).Add<Text>();
		label.text = text;
		return label;
	}

	// A label that shows the Locale string named key.
	public static Text Localized(string name, Transform parent, string key, float x = 0, float y = 0)
	{
		Text label = Label(name, parent, "", x, y);
		label.Add<Localize>().text = key;
		return label;
	}

	public static Image Image(string name, Transform parent, float x = 0, float y = 0, float width = 40, float height = 40)
	{
		var image = Ui(name, parent, x, y, width, height).Add<Image>();
		image.sprite = Sprite(name);
		return image;
	}

	// A button whose click calls target.method (with arg when given), wired as the editor would.
	public static Button Button(string name, Transform parent, UnityEngine.Object target, string method, object arg = null, float x = 0, float y = 0)
	{
		Image image = Image(name, parent, x, y, 60, 30);
		var button = image.Add<Button>();
		button.targetGraphic = image;
		if (target != null)
			Host.AddPersistentListener(button.onClick, target, method, arg);
		return button;
	}

	public static Toggle Toggle(string name, Transform parent, UnityEngine.Object target, string method, float x = 0, float y = 0)
	{
		var toggle = Image(name, parent, x, y, 30, 30).Add<Toggle>();
		if (target != null)
			Host.AddPersistentListener(toggle.onValueChanged, target, method);
		return toggle;
	}

	public static Slider Slider(string name, Transform parent, UnityEngine.Object target, string method, float min, float max, bool whole = false, float x = 0, float y = 0)
	{
		var slider = Ui(name, parent, x, y, 200, 20).Add<Slider>();
		slider.minValue = min;
		slider.maxValue = max;
		slider.wholeNumbers = whole;
		slider.handleRect = Ui("Handle", slider.transform, 0, 0, 20, 20);
		if (target != null)
			Host.AddPersistentListener(slider.onValueChanged, target, method);
		return slider;
	}

	// A handler for a pointer event of an EventTrigger on the object.
	public static void OnPointer(Component on, EventTriggerType type, UnityEngine.Object target, string method)
	{
		EventTrigger trigger = on.GetComponent<EventTrigger>() ?? on.Add<EventTrigger>();
		var entry = new EventTrigger.Entry { eventID = type };
		Host.AddPersistentListener(entry.callback, target, method);
		trigger.delegates.Add(entry);
	}

	public static Sprite Sprite(string name)
	{
		return new Sprite { name = name };
	}

	public static List<Sprite> Sprites(string name, int count)
	{
		var sprites = new List<Sprite>();
		for (int i = 0; i < count; i++)
			sprites.Add(Sprite(name + i));
		return sprites;
	}

	public static AudioClip Clip(string name, float length = 0.5f)
	{
		return new AudioClip { name = name, length = length };
	}

	public static Material Material(string name)
	{
		return new Material(name);
	}

	public static AnimationClip Animation(string name, float length, WrapMode mode = WrapMode.Once, string endEvent = null)
	{
		var clip = new AnimationClip { name = name, length = length, wrapMode = mode };
		if (endEvent != null)
			clip.AddEvent(new AnimationEvent { time = length, functionName = endEvent });
		return clip;
	}

	// A legacy Animation holding the named clips (the first one is its default clip).
	public static Animation Animations(GameObject on, float length, params string[] names)
	{
		var animation = on.AddComponent<Animation>();
		foreach (string name in names)
			animation.AddClip(Animation(name, length), name);
		return animation;
	}

	// A solid thing on the map: a box collider of the given size (x, z across, y up) and a renderer.
	public static GameObject Body(string name, Transform parent, Vector3 position, Vector3 size, bool asset = false)
	{
		GameObject go = parent != null ? Child(name, parent) : Root(name, asset);
		go.transform.position = position;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = new Vector3(0, size.y * 0.5f, 0);
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.localBounds = new Bounds(box.center, size);
		renderer.sharedMaterial = Material(name);
		return go;
	}
}
