/*
 * Holds a table of train types, each with a vagon-count range, a span of years and a price, and
 * picks a type by year. SetDefaultDescriptors or SetCustomDescriptors must run before any lookup,
 * since _descriptors starts null. Create spawns the pooled prefab for a type index.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainFactory
{
    public struct Descriptor
    {
        public int minVagons;
        public int maxVagons;
        public int typeIndex;

        public float startYear;
        public float endYear;

        public float price;

        public VagonType forceVagon;
    }

    static Descriptor[] _descriptors;

    static readonly Descriptor[] DefaultDescriptors = new Descriptor[]
                                                          {
                                                              new Descriptor
                                                                  {minVagons = 1, maxVagons = 2, startYear = 1800f, endYear = 1850f, price = 1000f},
                                  new Descriptor { minVagons = 1, maxVagons = 3, startYear = 1820f, endYear = 1880f, price = 1500f},
                                                              new Descriptor
                                                                  {minVagons = 2, maxVagons = 4, startYear = 1840f, endYear = 1920f, price = 2250f},
                                                              new Descriptor
                                                                  {minVagons = 3, maxVagons = 5, startYear = 1870f, endYear = 1950f, price = 3350f},
                                                              new Descriptor
                                                                  {minVagons = 4, maxVagons = 6, startYear = 1900f, endYear = 1990f, price = 5000f},
                                                              new Descriptor
                                                                  { minVagons = 5, maxVagons = 7, startYear = 1930f, endYear = 9999f, price = 7500f},
                                                          };

    public static GameObject Create(int typeIndex)
    {
        return Pool.Create(ResourceRefs.instance.trains[typeIndex].gameObject);
    }

    /// <summary>
    /// Scans from the last entry down to index 1 and returns the first whose start year has been
    /// reached. For example, 1875 with the defaults gives the 1870 entry. Index 0 is the fallback
    /// even for earlier years. The scan relies on ascending start years.
    /// </summary>
    public static Descriptor GetBestTrainForYear(float year)
    {
        for (int i = _descriptors.Length - 1; i > 0; --i)
        {
            if (_descriptors[i].startYear <= year)
            {
                return _descriptors[i];
            }
        }

        return _descriptors[0];
    }

    public static Descriptor GetDescriptorForYear(float year)
    {
        var probabilities = new Dictionary<Descriptor, float>();
        float sum = 0.0f;

        foreach (var descriptor in _descriptors)
        {
            // The weight is 1 at startYear and falls linearly to 0 at endYear. For example, 1860
            // with 1840–1920 gives 1 − 20 / 80 = 0.75. Years outside the span fall outside 0–1 and
            // are skipped.
            float probability = 1f - (year - descriptor.startYear) / (descriptor.endYear - descriptor.startYear);
            if (probability >= 0f && probability <= 1f)
            {
                probabilities.Add(descriptor, probability);
                sum += probability;
            }
        }

        // Picks by weight: a random point in [0, sum) goes to the entry whose running total first
        // reaches it.
        float random = Random.value * sum;
        float current = 0f;

        foreach (var probability in probabilities)
        {
            current += probability.Value;

            if (random <= current)
            {
                return probability.Key;
            }
        }

        // Reached when no entry was collected; any entry is then returned at random.
        Debug.LogError("Cannot properly select train for given year (" + year + "). Selecting randome one.");

        return _descriptors[Random.Range(0, _descriptors.Length)];
    }

    public static Descriptor GetDescriptor(int index)
    {
        return _descriptors[index];
    }

    public static void SetCustomDescriptors(params Descriptor[] descriptors)
    {
        _descriptors = descriptors;

        // The array is used as given rather than copied, and each entry's typeIndex is overwritten
        // with its position.
        for (int i = 0; i < descriptors.Length; ++i)
        {
            descriptors[i].typeIndex = i;
        }
    }

    public static void SetDefaultDescriptors()
    {
        SetCustomDescriptors(DefaultDescriptors);
    }
}
