/*
 * A modal tutorial window: while it is open it pauses the game, fades in a dimming overlay, blocks
 * hotkeys and loops a movie texture. OnGUI draws the movie into the playerFrame rectangle, with an
 * optional border. The close button or the Options key destroys the window and unblocks hotkeys.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialDialog : MonoBehaviour
{
	[HideInInspector]
	public Material video;
	[HideInInspector]
	public string text;
	public Text label;
	public RectTransform playerFrame;
	public Image shader;
	public RectTransform window;
	public Texture frame;
	private Color shaderColor;

	void Start()
	{
		label.text = text;
		The.Game.Paused = true;
		shaderColor = shader.color;
		Color transparent = new Color(0f, 0f, 0f, 0f);
		shader.color = transparent;
		Tweener.Start(1f, 
			(t, info) =>
			{
				// The check skips the fade if the overlay has already been destroyed, since the
				// window can close before the 1-second tween ends.
				if (shader)
				{
					shader.color = Color.Lerp(transparent, shaderColor, t);
				}
			});
		HotKeys.InputBlocked = true;
		if (video)
		{
			((MovieTexture)video.mainTexture).loop = true;
			((MovieTexture)video.mainTexture).Play();
		}
	}

	public void Update()
	{
		if (Input.GetKeyUp(Settings.GetKey(Settings.KeyBinding.Options, true)) || Input.GetKeyUp(Settings.GetKey(Settings.KeyBinding.Options, false)))
		{
			Destroy(gameObject);
			HotKeys.InputBlocked = false;
		}
	}

	public void OnCloseButtonClick()
	{
		The.Game.Paused = false;

		Destroy(gameObject);
		HotKeys.InputBlocked = false;
	}

	private void OnGUI()
	{
		if (playerFrame)
		{
			Vector3[] corners = new Vector3[4];
			playerFrame.GetWorldCorners(corners);
			// corners[1] is the top-left and corners[3] the bottom-right corner. GUI coordinates
			// count y down from the top, so y is flipped and the negative height becomes positive.
			Rect r = new Rect(corners[1].x, corners[1].y, corners[3].x - corners[1].x, corners[3].y - corners[1].y);
			r.y = Screen.height - r.y;
			r.height = -r.height;
			GUI.DrawTexture(r, this.video.mainTexture);
			if (this.frame != null)
			{
				// The border texture is drawn 2 pixels larger on every side than the video.
				r.x -= 2;
				r.width += 4;
				r.y -= 2;
				r.height += 4;
				GUI.DrawTexture(r, this.frame);
			}
		}
	}
}
