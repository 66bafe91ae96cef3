/*
 * Rejects every raycast, so this graphic never receives pointer events.
 */
using UnityEngine;
using UnityEngine.UI;

public class IgnorePointerEvents : MonoBehaviour, ICanvasRaycastFilter
{
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		return false;
	}
}
