/*
 * Runs a timed script of spawn events: subclasses supply time and action pairs from Shedule, which
 * Start copies into a list unless zen mode is on. Each physics step fires at most one due event
 * while the game is unpaused, then removes it. The spawn helpers pass group ids, single-bit flags
 * such as A to H, to the DelayedCityObjectSheduler on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SandboxSheduler : MonoBehaviour
{
    protected const int A = 1 << 0;
    protected const int B = 1 << 1;
    protected const int C = 1 << 2;
    protected const int D = 1 << 3;
    protected const int E = 1 << 4;
    protected const int F = 1 << 5;
    protected const int G = 1 << 6;
    protected const int H = 1 << 7;

	private DelayedCityObjectSheduler _sheduler;
	private List<KeyValuePair<float, System.Action>> _events;

	protected abstract IEnumerable<KeyValuePair<float, System.Action>> Shedule();

	// Unity methods
	
	void Start()
	{
		if (!The.ZenMode)
		{
			_sheduler = GetComponent<DelayedCityObjectSheduler>();
			_events = new List<KeyValuePair<float, System.Action>>(Shedule());
		}
	}

	void FixedUpdate ()
	{
	    if (!The.ZenMode)
	    {
	        foreach (KeyValuePair<float, System.Action> e in _events)
	        {
	            // Events fire in list order, so if two are due, the second waits for the next
	            // FixedUpdate.
	            if (e.Key <= The.Game.LevelTime)
	            {
	                if (!The.Game.Paused)
	                {
	                    e.Value.Invoke();
	                    // Removing changes the list being enumerated, so the break below is needed
	                    // to leave the loop before the enumerator advances.
	                    _events.Remove(e);
	                    break;
	                }
	            }
	        }
	    }
	}

	// Data methods
	
	protected KeyValuePair<float, System.Action> Event(float time, System.Action action)
	{
		return new KeyValuePair<float, System.Action>(time, action);
	}
	
	protected int Spawn(int groupId)
	{
		_sheduler.Spawn(groupId);
		return groupId;
	}

	protected int SpawnOneOf(params int[] groupIds)
	{
		int id = groupIds[Random.Range(0, groupIds.Length)];
		_sheduler.Spawn(id);
		return id;
	}

	protected int SpawnNotSpawnedOneOf(params int[] groupIds)
	{
		List<int> groups = new List<int>();
		foreach (int g in groupIds)
		{
			if (!GroupSpawned(g))
			{
				groups.Add(g);
			}
		}
		int id = groups[Random.Range(0, groups.Count)];
		_sheduler.Spawn(id);
		return id;
	}

	protected bool GroupSpawned(int groupId)
	{
		return _sheduler.IsGroupSpawned(groupId);
	}
	
	protected bool AllGroupsSpawned(params int[] groupIds)
	{
		int mask = 0;
		foreach (int id in groupIds)
		{
			// ORing the flags builds one mask, e.g. A and C give 1 | 4 = 5, which is passed on as
			// a single id.
			mask |= id;
		}
		return GroupSpawned(mask);
	}
	
	protected bool AnyGroupSpawned(params int[] groupIds)
	{
		foreach (int id in groupIds)
		{
			if (GroupSpawned(id))
			{
				return true;
			}
		}
		return false;
	}
}
