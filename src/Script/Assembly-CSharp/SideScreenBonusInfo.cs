/*
 * Bonus icon on the side screen with a hover label and a slide-in pass or fail notifier. Hover
 * tweens share one handle, and each new tween stops the previous one. PlayAnimation hides the
 * label, slides the notifier in while pulsing the icon, plays a sound, waits 1.5 s, then slides
 * the notifier out. _animation holds the current stage's handle and is -1 when idle, and hover is
 * ignored while Animating.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideScreenBonusInfo : MonoBehaviour {
	public bool Animating {
		get {
			return _animation != -1;
		}
	}

	private bool _tooltipVisible;

	/// <summary>
	/// -1 means no tween is running.
	/// </summary>
	private int _tweener = -1;

	private int _animation = -1;

	public Text label;

	public Image image;

	public Image progress;

	public RectTransform scalePanel;

	public Image notifierBackground;

	public Text notifierText;

	public Sprite bonusFailedBg;
	
	private void Start() {
		// Starts transparent and hidden, the state OnPointerEnter fades in from.
		label.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		label.gameObject.SetActive(false);
		notifierBackground.gameObject.SetActive(false);
	}

	public void OnPointerEnter() {
		if (Animating) {
			return;
		}
		_tooltipVisible = true;
		Tweener.Stop(_tweener);
		_tweener = Tweener.Start(0.3f, (t, info) => {
			label.color = new Color(1.0f, 1.0f, 1.0f, t);
			if (info.first) {
				label.gameObject.SetActive(true);
			}
		}, Tweener.Linear);
	}
	
	public void OnPointerExit() {
		// Fades out only if OnPointerEnter has shown the label.
		if (!_tooltipVisible) {
			return;
		}
		Tweener.Stop(_tweener);
		_tweener = Tweener.Start(0.7f, (t, info) => {
			label.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - t);
			if (info.last) {
				label.gameObject.SetActive(false);
			}
		}, Tweener.Linear);
	}

	public void PlayAnimation(bool failed) {
		OnPointerExit();
		if (failed) {
			notifierBackground.sprite = bonusFailedBg;
			notifierText.text = Locale.Failed;
		} else {
			notifierText.text = Locale.Passed;
		}
		notifierBackground.gameObject.SetActive(true);
		// Width is read once and captured by every stage below.
		float width = notifierBackground.GetComponent<RectTransform>().rect.width;
		CommonAudio.MovePanel();
		_animation = Tweener.Start(0.5f, (t, info) => {
			// Slides the notifier from x = width to 0.
			notifierBackground.GetComponent<RectTransform>().SetAnchoredPositionX(width * (1.0f - t));
			// Folds t so the icon scale rises to 1.5 at the midpoint and returns to 1. For
			// example, t = 0.8 becomes 0.2, giving a scale of 1.2.
			if (t > 0.5f) {
				t = 1.0f - t;
			}
			image.GetComponent<RectTransform>().localScale = Vector3.one * (1 + t);
			if (info.last) {
				if (failed) {
					CommonAudio.BonusFailed();
				} else {
					CommonAudio.BonusPassed();
				}
				// Each chained stage stores its handle in _animation, so Animating stays true
				// until the slide-out back to x = width finishes.
				_animation = Tweener.Delay(1.5f, (t1) => {
					CommonAudio.MovePanel();
					_animation = Tweener.Start(1.0f, (t2, info2) => {
						notifierBackground.GetComponent<RectTransform>().SetAnchoredPositionX(width * t2);
						if (info2.last) {
							_animation = -1;
						}
					});
				});
			}
		});
	}
}
