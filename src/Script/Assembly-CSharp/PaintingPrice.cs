/*
 * Shows the painter's total price as a negated money amount, refreshed every frame, and restarts
 * its background animation when the path becomes closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaintingPrice : MonoBehaviour {
	public AnimatedImage background;

	public Text label;
	
	private bool _closed;
	public bool Closed {
		get {
			return _closed;
		}
		// Restarts only on a change to closed. Any assignment of false, even a repeated one, stops
		// the animation on frame 0.
		set {
			if (_closed != value) {
				_closed = value;
				if (_closed) {
					background.RestartAnimation();
				}
			}
			if (!_closed) {
				background.Active = false;
				background.ForceFrame = 0;
			}
		}
	}

	private void Update() {
		label.text = Money.Prepare(-The.Game.Painter.TotalPrice, true);
	}
}
