/*
 * Holds the Show clip paused for one second via Tweener.Delay, then plays it; Update switches to
 * Loop once Show ends.
 */
using UnityEngine;

public class BrokenRails : MonoBehaviour 
{
	bool _wait;
	
	public void StartAnimation()
	{
		_wait = true;
		// Playing and then stopping Show at once makes it the active clip without letting it run
		// during the delay; Update relies on clip.name being Show.
		animation.Play("Show");
		animation.Stop();

		Tweener.Delay(1f, delegate(float t) {
			animation.Play();
			_wait = false;
		});
	}
	
	void Update() 
	{
		if (!_wait && animation.clip.name == "Show" && !animation.IsPlaying("Show"))
		{
			animation.Play("Loop");
		}
	}
}
