/*
 * Shows the in-game menu as a single reused instance. Show creates it from the prefab on first
 * use, reparents and activates it, pauses the game and blocks hotkeys while the menu slides in.
 * Closing reverses the slide and unpauses and unblocks at once, but deactivates the object only
 * when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDialog : MonoBehaviour 
{
	static RectTransform instance;
	
	public RectTransform rootTransform;
	public Image shader;
	
	Color _initialColor;
	bool _showSettings;
	public static bool Visible { get; private set;}	
	
	public static void Show(Transform parent)
	{
		bool wasVisible = instance != null;
		if (!wasVisible) 
		{
			var obj = Instantiate(UIRoot.instance.menuDialogPrefab.gameObject) as GameObject;
			instance = obj.GetComponent<RectTransform>();
		}
		instance.SetParent (parent, false);
		instance.gameObject.SetActive (true);
		
		var dialog = instance.GetComponent<MenuDialog>();
		// Captured only on first creation, because closing fades the shader to transparent and
		// this colour is the target for fading back in.
		if (!wasVisible) 
		{
			dialog._initialColor = dialog.shader.color;
		}
		dialog.FadeIn();
		Visible = true;
		HotKeys.InputBlocked = true;
	}

	void FadeIn()
	{
		var targetColor = _initialColor;
		var initialColor = new Color(0, 0, 0, 0);

		The.Game.Paused = true;
		
		Vector2 finalPos = Vector2.zero;
		var initialPosition = new Vector2(0, -Screen.height * 2);
		rootTransform.anchoredPosition = initialPosition;
		Tweener.Start (0.5f, (p, _) => 
		{
			shader.color = Color.Lerp (initialColor, targetColor, p);
			rootTransform.anchoredPosition = Vector2.Lerp(initialPosition, finalPos, p);
		});
	}

	void OnDestroy()
	{
		Visible = false; // a restart or quit from the dialog ends the scene while it shows
	}

	public static void Hide()
	{
		if (instance) 
		{
			instance.GetComponent<MenuDialog>().OnCloseButtonClick();
		}
	}

	public void OnCloseButtonClick()
	{
		var initialColor = shader.color;
		var targetColor = new Color(0, 0, 0, 0);

		Vector2 initialPos = Vector2.zero;
		var finalPosition = new Vector2(0, -Screen.height * 2);
		// The slide always starts from the resting position, even if the fade-in has not finished.
		rootTransform.anchoredPosition = initialPos;
		
		Tweener.Start (0.5f, (p, info) => 
		{
			shader.color = Color.Lerp (initialColor, targetColor, p);
			rootTransform.anchoredPosition = Vector3.Lerp(initialPos, finalPosition, p);

			if (info.last && !Visible) // not when shown again before the end
			{
				gameObject.SetActive (false);
			}
		}, Tweener.QuadEaseIn);

		Visible = false;
		HotKeys.InputBlocked = false;
		The.Game.Paused = false;
	}

	public void OnRestartButtonClick()
	{
		The.Game.Restart ();
	}

	public void OnSettingsButtonClick()
	{
		// Hide unpauses the game, so pausing again must come after it to keep the game paused
		// under the options dialog.
		Hide ();
		OptionsDialog.Show (UIRoot.instance.dialogsLayer, false);
		The.Game.Paused = true;
	}
	
	public void OnQuitButtonClick()
	{
		The.Game.ToMap();
	}
}
