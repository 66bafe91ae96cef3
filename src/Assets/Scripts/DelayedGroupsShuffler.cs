/*
 * At Awake, shuffles group bit flags into a random one-to-one map and exposes it as ShuffleMap.
 * Groups A to D are bits 0 to 3 (flags 1, 2, 4, 8). Each enabled group draws a distinct enabled
 * group without replacement, so only enabled groups are permuted. Where its subgroup flag is set,
 * the flag shifted four bits (16 to 128) follows its group. ShuffleMap stays unset when fewer than
 * two groups are enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[AddComponentMenu("GARDANO/Game/Delayed Shuffler")]
public class DelayedGroupsShuffler : MonoBehaviour
{
    public Dictionary<int, int> ShuffleMap { get; set; }

    public bool eIsSubgroupOfA = true;
    public bool fIsSubgroupOfB = true;
    public bool gIsSubgroupOfC = true;
    public bool hIsSubgroupOfD = true;

    public bool shuffleA = true;
    public bool shuffleB = true;
    public bool shuffleC = true;
    public bool shuffleD = true;

    // Use this for initialization
    void Awake()
    {
        bool[] subgroupFlags = new bool[] { eIsSubgroupOfA, fIsSubgroupOfB, gIsSubgroupOfC, hIsSubgroupOfD };
        bool[] flags = new bool[] { shuffleA, shuffleB, shuffleC, shuffleD };

        List<int> nums = new List<int>();
        for (int i = 0; i < flags.Length; ++i)
            if (flags[i])
                nums.Add(i);

        // if we have less than 2 groups there is no need to shuffle
        if (nums.Count >= 2)
        {
            List<int> leftGroups = new List<int>(nums);

            // Starts as identity over all eight flags, so groups left out of the shuffle map to
            // themselves.
            Dictionary<int, int> map = new Dictionary<int, int> { { 1, 1 }, { 2, 2 }, { 4, 4 }, { 8, 8 }, { 16, 16 }, { 32, 32 }, { 64, 64 }, { 128, 128 } };

            for (int i = 0; i < nums.Count; ++i)
            {
                int currentGroup = nums[i];
                int currentGroupFlag = 1 << currentGroup;
                // The upper bound of Random.Range is exclusive for ints, so the index is always
                // valid. For example, with A and C enabled, if A draws C then map[1]=4 and C gets
                // the remaining A, so map[4]=1.
                int luckyId = Random.Range(0, leftGroups.Count);
                int luckyGroup = leftGroups[luckyId];

                int luckyGroupFlag = 1 << luckyGroup;
                leftGroups.RemoveAt(luckyId);

                map[currentGroupFlag] = luckyGroupFlag;

                // The subgroup entry moves with its group: A mapped to C also gives map[16]=64.
                if (subgroupFlags[currentGroup])
                    map[currentGroupFlag << 4] = luckyGroupFlag << 4; // subgroups
            }

            ShuffleMap = map;
        }
    }
}
