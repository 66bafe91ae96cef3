/*
 * Shows the level briefing: it sets localized labels and, when the level has bonuses, copies each
 * bonus icon and message into a dialog slot and the matching toolbar entry, then pauses the game.
 * Pressing Begin restores the toolbar, input and camera, then animates the panel away and destroys
 * the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectivesDialog : MonoBehaviour {
	public RectTransform rootTransform;

	public List<Text> title;

	public List<Text> beginButtonText;

	public Image icon1;

	public List<Text> text1;

	public Image icon2;

	public List<Text> text2;

	public Image icon3;

	public List<Text> text3;
	
	private void Start() {
		Image[] icons = new Image[] { icon1, icon2, icon3 };
		List<Text>[] texts = new List<Text>[] { text1, text2, text3 };
		title.ForEach((l) => {
			l.text = Locale.Briefing;
		});
		beginButtonText.ForEach((l) => {
			l.text = Locale.Begin;
		});
		// Input stays blocked until the dialog is dismissed, either below when there are no
		// bonuses or in BeginButtonClick.
		HotKeys.InputBlocked = true;
		if (The.Game.LevelBonuses.Count > 0) {
			for (int i = 0; i < The.Game.LevelBonuses.Count; i++) {
				SideScreenBonusInfo bonusInfo = UIRoot.instance.toolbar.bonusInfos[i];
				LevelBonus bonus = The.Game.LevelBonuses[i];
				// A null bonus leaves that slot and its toolbar entry unchanged and visible.
				if (bonus != null) {
					icons[i].sprite = bonus.Icon;
					texts[i].ForEach((l) => { l.text = bonus.BriefingMessage; });
					bonusInfo.image.sprite = icons[i].sprite;
					bonusInfo.label.text = bonus.BriefingMessage;
				}
			}
			// With one bonus, slots 1 and 2 and their toolbar entries are hidden.
			for (int i = The.Game.LevelBonuses.Count; i < 3; i++) {
				icons[i].gameObject.SetActive(false);
				texts[i].ForEach((l) => { l.gameObject.SetActive(false); });
				UIRoot.instance.toolbar.bonusInfos[i].gameObject.SetActive(false);
			}
			LevelBonus.UpdateRequired = true;
			The.Game.Paused = true;
		} else {
			// With no bonuses the dialog undoes its own setup and removes itself at once.
			UIRoot.instance.toolbar.bonusInfos.ForEach((info) => { info.gameObject.SetActive(false); });
			The.Game.CameraLimiter.BecomeControllable();
			UIRoot.instance.toolbar.Show();
			HotKeys.InputBlocked = false;
			Destroy(gameObject);
		}
	}

	public void BeginButtonClick() {
		UIRoot.instance.toolbar.Show();
		HotKeys.InputBlocked = false;
		Color targetColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		Image shader = transform.FindChild("Shader").GetComponent<Image>();
		Color color = shader.color;
		Vector3 position = rootTransform.position;
		// Two screen heights down moves the panel fully off screen.
		Vector3 targetPosition = rootTransform.position + Vector3.down * Screen.height * 2.0f;
		The.Game.CameraLimiter.BecomeControllable();
		Tweener.Start(0.5f, (p, info) => {
			shader.color = Color.Lerp(color, targetColor, p);
			rootTransform.position = Vector3.Lerp(position, targetPosition, p);
			if (info.last) {
				// The pause state after the animation is read from the config.
				The.Game.Paused = The.Game.Config.startOnPause;
				Destroy(gameObject);
			}
		}, Tweener.QuadEaseIn);
	}
}
