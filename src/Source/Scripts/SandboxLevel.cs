/*
 * At play start, picks one depot waypoint at random and finds a cheapest route over the waypoint
 * links from it to each other depot, marking every link on those routes as unblocked. It then
 * erases the related objects whose presence does not match that outcome, and the component removes
 * itself. In edit mode, Update draws each link and its related objects as debug lines.
 * FindLinksForWaypoint reorients links in place, and CleanPath relies on link.b being the far end.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("RV3D/Game/SandboxLevelController")]
public class SandboxLevel : MonoBehaviour
{
	[System.Serializable]
	public class WaypointLink
	{
		public Waypoint a;
		public Waypoint b;
		public List<GameObject> relatedObjects;
		public bool objectRequred;
		/// <summary>
		/// 0 means not chosen yet; the weight is drawn once in [1, 2] and then kept, so all
		/// searches in one run agree on costs.
		/// </summary>
		private float _weight = 0;
		
		public float Weight
		{
			get
			{
				if (_weight == 0)
				{
					_weight = 1 + Random.value;
				}
				return _weight;
			}
		}

		public bool Unblock { get; set; }

		public void Swap()
		{
			Waypoint t = a;
			a = b;
			b = t;
		}
	}

	public List<WaypointLink> links;

	private IEnumerable<Waypoint> WaypointsWithDepots
	{
		get
		{
			foreach (Waypoint waypoint in Waypoint.WaypointList)
			{
				if (waypoint.depot != null)
				{
					yield return waypoint;
				}
			}
		}
	}

	void Start ()
	{
		if (Application.isPlaying)
		{
			Utils.ShuffleArray(Waypoint.WaypointList);
			List<Waypoint> wps = new List<Waypoint>(WaypointsWithDepots);
			// Only the first depot after shuffling is used as the source, so the routes form a
			// star from it.
			for (int i = 0; i < 1; i++)
			{
				Waypoint current = wps[i];
				for (int j = i + 1; j < wps.Count; j++)
				{
					Waypoint next = wps[j];
					CleanPath(current, next);
				}
			}
			RemoveUnusedObjects();
			Destroy(this);
		}
	}
	
	void Update () 
	{
		// Runs in edit mode too; yellow lines mark required objects and red lines the others.
		foreach (WaypointLink link in links)
		{
			if (link.a != null && link.b != null)
			{
				Debug.DrawLine(link.a.transform.position, link.b.transform.position, Color.black);
				foreach (GameObject o in link.relatedObjects)
				{
					Debug.DrawLine(link.a.transform.position, o.transform.position, link.objectRequred ? Color.yellow : Color.red);
					Debug.DrawLine(link.b.transform.position, o.transform.position, link.objectRequred ? Color.yellow : Color.red);
				}
			}
		}
	}

	IEnumerable<WaypointLink> FindLinksForWaypoint(Waypoint waypoint)
	{
		foreach (WaypointLink link in links)
		{
			// Links are yielded with a on the given waypoint, and a link stored the other way
			// round is swapped permanently.
			if (link.a == waypoint)
			{
				yield return link;
			}
			if (link.b == waypoint)
			{
				link.Swap();
				yield return link;
			}
		}
	}

	void RemoveUnusedObjects()
	{
		HashSet<GameObject> unused = new HashSet<GameObject>();
		foreach (WaypointLink link in links)
		{
			// Objects are erased when the link is used but they are not required, or when the link
			// is unused but they are required.
			if (link.Unblock && !link.objectRequred)
			{
				foreach (GameObject go in link.relatedObjects)
				{
					unused.Add(go);
				}
			}
			else if (!link.Unblock && link.objectRequred)
			{
				foreach (GameObject go in link.relatedObjects)
				{
					unused.Add(go);
				}
			}
		}
		foreach (GameObject go in unused)
		{
			The.Game.Eraser.EraseObject(go);
		}
	}
	
	void CleanPath(Waypoint source, Waypoint target)
	{
		// Each round relaxes the links of every settled waypoint, then settles the cheapest
		// unsettled one, until the target is settled.
		ResetWaypoints();
		source.Used = true;
		source.Cost = 0;
		while (!target.Used)
		{
			foreach (Waypoint waypoint in Waypoint.WaypointList)
			{
				if (waypoint.Used)
				{
					foreach (WaypointLink link in FindLinksForWaypoint(waypoint))
					{
						Waypoint next = link.b;
						if (!next.Used)
						{
							next.Cost = Mathf.Min(next.Cost, waypoint.Cost + link.Weight);
						}
					}
				}
			}
			Waypoint mostWanted = null;
			foreach (Waypoint waypoint in Waypoint.WaypointList)
			{
				if (!waypoint.Used)
				{
					if (mostWanted == null || waypoint.Cost < mostWanted.Cost)
					{
						mostWanted = waypoint;
					}
				}
			}
			mostWanted.Used = true;
		}
		// Walks back from the target, each time taking the link to the settled neighbour with the
		// lowest cost, marking that link unblocked and unsettling the current waypoint so the walk
		// cannot step back onto it.
		Waypoint wp = target;
		while (wp != source)
		{
			WaypointLink best = null;
			foreach (WaypointLink link in FindLinksForWaypoint(wp))
			{
				if (link.b.Used)
				{
					if (best == null || link.b.Cost < best.b.Cost)
					{
						best = link;
					}
				}
			}
			best.Unblock = true;
			wp.Used = false;
			wp = best.b;
		}
	}

	void ResetWaypoints()
	{
		foreach (Waypoint waypoint in Waypoint.WaypointList)
		{
			waypoint.Used = false;
			waypoint.Cost = float.MaxValue;
		}
	}
}
