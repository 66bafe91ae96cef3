/*
 * Shows and rebinds the primary and secondary keys of one binding. Clicking a field starts editing
 * that field, or cancels any edit already in progress. While editing, Update stores the first
 * released keyboard key and refreshes both labels. The labels also refresh whenever the options
 * dialog is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyBindingPanel : MonoBehaviour {
	
	public Settings.KeyBinding keyBinding;
	public Localize title;
	public Image field1;
	public Image field2;
	public Text value1;
	public Text value2;
	
	bool _editing;
	bool _editingPrimary;
	
	public Sprite inactiveSprite;
	public Sprite activeSprite;
	
	// Use this for initialization
	void Start () 
	{
		OptionsDialog.Shown += OnOptionsShown;
		OnOptionsShown ();
	}
	
	void OnDestroy()
	{
		OptionsDialog.Shown -= OnOptionsShown;
	}
	
	public static string GetKeyName(KeyCode key)
	{
		var name = key.ToString ();

		// Shortens Unity key names for display: Alpha1 becomes "1", Keypad5 becomes "NUM 5", Minus
		// becomes "-" and None becomes empty.
		if (name.StartsWith ("Alpha"))
			name = name.Substring (5);
		if (name == "None")
			name = string.Empty;
		if (name.StartsWith ("Keypad"))
			name = "NUM " + name.Substring (6);
		if (name == "Minus")
			name = "-";
		if (name == "Equals")
			name = "=";
		return name;
	}

	void OnOptionsShown()
	{
		value1.text = GetKeyName (Settings.GetKey (keyBinding, true));
		value2.text = GetKeyName (Settings.GetKey (keyBinding, false));
	}

	public void OnField1Click()
	{
		if (_editing)
		{
			_editing = false;
			
		} else
		{
			_editing = true;
			_editingPrimary = true;
		}

		UpdateImages ();
	}
	
	public void OnField2Click()
	{
		if (_editing)
		{
			_editing = false;
			
		} else
		{
			_editing = true;
			_editingPrimary = false;
		}
		
		UpdateImages ();
	}

	void UpdateImages()
	{
		field1.sprite = inactiveSprite;
		field2.sprite = inactiveSprite;
		if (_editing)
		{
			if (_editingPrimary)
			{
				field1.sprite = activeSprite;
			} else
			{
				field2.sprite = activeSprite;
			}
		}

		field1.type = Image.Type.Sliced;
		field2.type = Image.Type.Sliced;
	}
	
	void Update()
	{
		if (_editing)
		{
			foreach (KeyCode item in Utils.KeysUp())
			{
				// Codes from Mouse0 onward in the KeyCode enum, which are mouse and joystick
				// buttons, are skipped so they cannot be bound.
				if (item < KeyCode.Mouse0)
				{
					Settings.SetKey (item, keyBinding, _editingPrimary);
					OnOptionsShown ();
					_editing = false;
					UpdateImages ();
					break;
				}
			}
		}
	}
}
