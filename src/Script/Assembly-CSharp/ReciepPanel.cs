/*
 * Forwards the end of the tax animation to the toolbar held by UIRoot.
 */
using UnityEngine;

public class ReciepPanel : MonoBehaviour {
	public void OnTaxAnimationEnded() {
		UIRoot.instance.toolbar.OnTaxAnimationEnded();
	}
}
