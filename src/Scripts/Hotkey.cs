using UnityEngine;

/// <summary>
/// Let's do graceful Keybindings, shall we?
/// </summary>
public class Hotkey : MonoBehaviour 
{
	///
	/// The set of key bindings.
	///
	public Settings.KeyBinding[] keyBind;

}
