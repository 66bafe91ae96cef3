/*
 * Shows the defeat dialog. On Start it pauses the game and fills every title, message and button
 * label. Over a 0.5 tween it slides the panel up from two screen heights below while fading the
 * backdrop from transparent to its authored colour. It also hides the toolbar, switches the camera
 * limiter to spectator and records the failed level through SteamStats. Both buttons fade out
 * before leaving.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DefeatDialog : MonoBehaviour {
	
	public Transform rootTransform;
	public string reasonPhrase = string.Empty;
	public List<Text> title;
	public List<Text> message;
	public List<Text> finishButtonText;

	void Start () {

		The.Game.Paused = true;

		title.ForEach(l => l.text = Locale.Defeat);
		message.ForEach(l => l.text = reasonPhrase);
		finishButtonText.ForEach(l => l.text = Locale.Restart);
		
		var shader = transform.FindChild ("Shader").GetComponent<Image> ();

		var targetColor = shader.color;
		var initialColor = new Color(0, 0, 0, 0);

		var finalPos = rootTransform.position;
		var initialPosition = rootTransform.position + Vector3.down * Screen.height * 2;
		rootTransform.position = initialPosition;

		Tweener.Start (0.5f, (p, _) => 
		{
			shader.color = Color.Lerp (initialColor, targetColor, p);
			rootTransform.position = Vector3.Lerp(initialPosition, finalPos, p);
		});
		
		UIRoot.instance.toolbar.Hide (false);
		The.Game.CameraLimiter.BecomeSpectator ();

		ProcessAchievements ();
	}

	public void ExitButtonClick()
	{
		UIRoot.instance.FadeOut(() => The.Game.ToMap());
	}

	public void RestartButtonClick()
	{
		UIRoot.instance.FadeOut(() => The.Game.Restart());
	}

	void ProcessAchievements()
	{
		SteamStats.LevelFailed();
	}
}
