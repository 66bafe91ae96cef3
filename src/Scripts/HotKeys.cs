/*
 * Maps each configurable key binding to a game action. Every frame it fires the action of any
 * binding whose primary or secondary key was released. While InputBlocked is set, only Options
 * fires, so that key can still close the open menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Let's do graceful Keybindings, shall we?
/// </summary>
[AddComponentMenu("")]
public class HotKeys : MonoBehaviour 
{
	///
	/// The set of key bindings.
	///
	Dictionary <Settings.KeyBinding, Action> _hotKeys;

	///
	/// Set Hotkeys
	///
	void Start () 
	{
		FillHotKeys ();
	}

	public static bool InputBlocked { get; set; }

	/// 
	/// Assign the action to each keybinding
	///
	void FillHotKeys ()
	{
		_hotKeys = new Dictionary <Settings.KeyBinding, Action> ();
		
		_hotKeys [Settings.KeyBinding.ControlMode] = () => 
		{
			The.Game.InteractionMode = InteractionMode.PathControl;
		};
		
		_hotKeys [Settings.KeyBinding.BuildMode] = () => 
		{
			The.Game.InteractionMode = InteractionMode.RailPainting;
		};
		
		_hotKeys [Settings.KeyBinding.DemolitionMode] = () => 
		{
			The.Game.InteractionMode = InteractionMode.ObjectsErasing;
		};
		
		_hotKeys [Settings.KeyBinding.AddTrain] = () => 
		{
			// Uses the toolbar button's interactable state, so the key cannot add a train when the
			// button couldn't.
			if (UIRoot.instance.toolbar.addTratinButton.interactable) 
			{
				UIRoot.instance.toolbar.AddTrainButtonClick ();
			}
		};
				
		_hotKeys [Settings.KeyBinding.NormalSpeed] = () => 
		{
			The.Game.Paused = false;
			The.Game.SpeedMultiplier = 1;
		};
		
		_hotKeys [Settings.KeyBinding.DoubleSpeed] = () => 
		{
			The.Game.Paused = false;
			The.Game.SpeedMultiplier = 2;
		};
		
		_hotKeys [Settings.KeyBinding.QuadSpeed] = () => 
		{
			The.Game.Paused = false;
			The.Game.SpeedMultiplier = 4;
		};
		
		_hotKeys [Settings.KeyBinding.Pause] = () => 
		{
			The.Game.Paused = !The.Game.Paused;
			The.Game.WasPaused = true;
		};
		
		_hotKeys[Settings.KeyBinding.SpeedUp] = () => 
		{
			// The order matters here. A paused game resumes at 1 and then steps to 2, and testing
			// 2 before 1 stops 1 from jumping to 4 in one press.
			if (The.Game.Paused) {
				The.Game.Paused = false;
				The.Game.SpeedMultiplier = 1;
			}
			if (The.Game.SpeedMultiplier == 2)
				The.Game.SpeedMultiplier = 4;
			if (The.Game.SpeedMultiplier == 1)
				The.Game.SpeedMultiplier = 2;	
		};
		
		_hotKeys[Settings.KeyBinding.SpeedDown] = () => 
		{
			// Each press drops exactly one step (4 → 2 → 1 → paused) because smaller values are
			// tested first. At 1 the multiplier stays 1 while the game pauses.
			if (The.Game.SpeedMultiplier == 1)
				The.Game.Paused = true;
			if (The.Game.SpeedMultiplier == 2)
				The.Game.SpeedMultiplier = 1;
			if (The.Game.SpeedMultiplier == 4)
				The.Game.SpeedMultiplier = 2;
		};
		
		_hotKeys [Settings.KeyBinding.Options] = () => 
		{
			// Closes the topmost dialog first, options before menu, and opens the menu only when
			// neither is showing.
			if (OptionsDialog.Visible) 
			{
				OptionsDialog.Hide ();
			} 
			else if (MenuDialog.Visible) 
			{
				MenuDialog.Hide ();
			} 
			else 
			{
				MenuDialog.Show (UIRoot.instance.dialogsLayer);
			}
		};
 	}

	///
	/// Process all Hotkeys, fire them!
	/// 
	void Update ()
	{
		foreach (var binding in _hotKeys) 
		{
			// Fires on release, not on press, so a held key triggers only once.
			if (Input.GetKeyUp(Settings.GetKey(binding.Key, true)) || 
			    Input.GetKeyUp(Settings.GetKey(binding.Key, false))) 
			{
				if (!InputBlocked || binding.Key == Settings.KeyBinding.Options) 
				{
					binding.Value();
				}
			}
		}
	}
}
