/*
 * Marker component holding only an allowRotate flag per instance.
 */
using UnityEngine;

public class RandomAreaBlocker : MonoBehaviour 
{
	public bool allowRotate;
}
