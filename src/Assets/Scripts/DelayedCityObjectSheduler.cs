/*
 * Releases timed object groups: once the level clock passes an item's delay, one not-yet-spawned
 * group from the item's bit mask is picked at random and marked spawned. Start may first remap
 * every mask through a shuffler on the same object. Each fixed step consumes at most one due item.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("GARDANO/Game/DelayedObjectSheduler")]
public class DelayedCityObjectSheduler : MonoBehaviour
{
    [System.Serializable]
    public class Item
    {
        public float delay;
        public int groupMask;
    }

    public const int GROUPS_COUNT = 8;

    /// <summary>
    /// Bit set means that group flag has spawned; the shown code only adds bits.
    /// </summary>
    private int _spawnedMask = 0;
    private DelayedGroupsShuffler _shuffler;

    public List<Item> items = new List<Item>();

    // Use this for initialization
    void Awake ()
    {
        The.Game.DelayedObjectSheduler = this;

        _shuffler = GetComponent<DelayedGroupsShuffler>();
    }

    void Start ()
    {
        if (_shuffler)
        {
            foreach (Item item in items)
            {
                // The set flags are collected first because the mask is rebuilt in place below;
                // bits above GROUPS_COUNT are dropped.
                List<int> flagList = new List<int>();
                for(int i = 0; i < GROUPS_COUNT; ++i)
                    if ((item.groupMask & (1 << i)) != 0)
                        flagList.Add(1 << i);

                item.groupMask = 0;

                // The flag value itself (1, 2, 4...) indexes ShuffleMap, and the results are OR-ed
                // together.
                foreach (int i in flagList)
                    item.groupMask |= _shuffler.ShuffleMap[i];
            }
        }
    }

    void FixedUpdate ()
    {
        if (The.ZenMode)
            return;

        foreach (Item item in items)
        {
            if (item.delay <= The.Game.LevelTime && !The.Game.Paused) // delay has come
            {
                // Counts the free groups, then picks the n-th one. For example, mask 0b1011 with
                // flag 2 spawned leaves flags 1 and 8, and a roll of 1 picks flag 8.
                int freeCount = 0;

                for (int i = 0; i < GROUPS_COUNT; ++i)
                {
                    int groupFlag = 1 << i;
                    if ((item.groupMask & groupFlag) != 0 && !IsGroupSpawned(groupFlag))
                        ++freeCount;
                }

                if (freeCount > 0)
                {
                    int luckyOrder = Random.Range(0, freeCount);
                    int order = 0;
                    for (int i = 0; i < GROUPS_COUNT; ++i)
                    {
                        int groupFlag = 1 << i;
                        if ((item.groupMask & groupFlag) != 0 && !IsGroupSpawned(groupFlag))
                        {
                            if (order == luckyOrder)
                            {
                                Spawn(groupFlag);
                                break;
                            }
                            ++order;
                        }
                    }
                }
                // The item is dropped even if no group was free; breaking right after Remove
                // avoids iterating the changed list.
                items.Remove(item);
                break;
            }
        }
    }

    //------------------------------------------------------------------------------------------------

    public bool IsGroupSpawned (int groupId)
    {
        // True only when every bit of groupId is set.
        return (_spawnedMask & groupId) == groupId;
    }

    //------------------------------------------------------------------------------------------------

    public void Spawn (int groupId)
    {
        _spawnedMask |= groupId;
    }
}
