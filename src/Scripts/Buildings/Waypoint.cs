using System.Collections.Generic;
using UnityEngine;

// A node of the sandbox level's road map (SandboxLevel clears the way between depots).
public class Waypoint : MonoBehaviour
{
	public static List<Waypoint> WaypointList = new List<Waypoint>();

	public Depot depot;

	public bool Used { get; set; }
	public float Cost { get; set; }

	void Awake()
	{
		WaypointList.Add(this);
	}

	void OnDestroy()
	{
		WaypointList.Remove(this);
	}
}
