/*
 * Configures each game level in code: a level method passes TrainFactory a set of train
 * descriptors, and all but level_4_6 then fill The.Game.TrainCostCorrection, a nested dictionary
 * holding one float per ordered pair of depot colors. The private Delta helper writes every value
 * in both directions, so a level lists each unordered color pair once and n colors need n(n-1)/2
 * calls. level_3_2 and level_4_5 also call NightEnvironment to set the static isNight flag. The
 * constructor clears that flag and no level method does, so the order of constructing an instance
 * and calling a level method decides what isNight reads. Table entries are only added or
 * overwritten, never removed.
 */
using System.Collections.Generic;

/// <summary>
/// Holds no instance state of its own. The level methods write into TrainFactory and The.Game, and
/// its only stored value is the static isNight property, which every LevelSettings instance shares.
/// </summary>
public class LevelSettings
{
    /// <summary>
    /// Runs before any level method can be called on the instance, which makes it the point where a
    /// night flag left by an earlier level is cleared.
    /// </summary>
    public LevelSettings()
    {
        // Because isNight is static, this assignment resets the flag for all code reading
        // LevelSettings.isNight, not only for this instance. A later level method that calls
        // NightEnvironment sets it back to true.
        isNight = false;
    }

    /// <summary> Припятский закат </summary>
    public void level_1_1()
    {
        // Passes a single descriptor: the 1–2 wagon range priced 1000. Fields not named in the
        // object initializer, such as forceVagon, keep their type's default values.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 2,
            startYear = 1830,
            endYear = 9999,
            price = 1000f
        });
        // Three colors and three calls, so each unordered pair appears once. Tracing this call:
        // Delta(Red, Yellow, 0.92f) first recurses with the colors swapped and stores
        // TrainCostCorrection[Yellow][Red] = 0.92, then stores [Red][Yellow] = 0.92. The three
        // calls therefore leave six entries and no same-color entry.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 0.92f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 1.08f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 1.38f);
    }

    /// <summary> Балканская граница </summary>
    public void level_1_2()
    {
        // Two descriptors whose startYear/endYear spans overlap, since 1837 to 1850 lies in both.
        // The second raises maxVagons to 3 and price to 1500. Each level builds its descriptors
        // from its own literals, so editing one level's tiers leaves every other level unchanged.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 2,
            startYear = 1830,
            endYear = 1850,
            price = 1000f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1837,
            endYear = 1880,
            price = 1500f
        });
        // The six calls cover every pair of this level's four colors (Teal, Blue, Red, Yellow)
        // exactly once, so no call overwrites another and the table gains twelve entries. Call
        // order inside a level only matters if a pair is repeated, since the later call wins for
        // both directions.
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Blue, 1.09f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Blue, 1.12f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 1.03f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 0.94f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 1.62f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Blue, 1.4f);
    }

    /// <summary> Красный путь </summary>
    public void level_1_3()
    {
        // Three descriptors form the 1–2, 1–3 and 2–4 wagon tiers at 1000, 1500 and 2250. The same
        // wagon-range-to-price pairings recur in later levels, where mostly the year bounds
        // change.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 2,
            startYear = 1825,
            endYear = 1855,
            price = 1000f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1837,
            endYear = 1880,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1847,
            endYear = 9999,
            price = 2250f
        });
        // Ten calls cover each pair of five colors once. The smallest value here, 0.40 for
        // Navy–Orange, is stored under both [Navy][Orange] and [Orange][Navy]. Delta checks
        // neither sign nor range, so any float, including zero or a negative one, is stored
        // exactly as given.
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 0.40f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 0.94f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Violet, 1.41f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 1.18f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Yellow, 0.76f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Violet, 1.24f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Red, 1.44f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Violet, 0.58f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 1.01f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 0.87f);
    }

    /// <summary> Зеленый путь </summary>
    public void level_1_4()
    {
        // This level has no 1–2 wagon tier and adds a 3–5 tier at 3350, so its cheapest descriptor
        // costs 1500.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1837,
            endYear = 1875,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1847,
            endYear = 1920,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1872,
            endYear = 9999,
            price = 3350f
        });
        // Fifteen calls for six colors, grouped by first color: Teal has five, Navy four, and so
        // on down to the single Red–Violet call. Later levels use the same triangular layout,
        // which makes a missing or doubled pair easy to spot, since n colors need n(n-1)/2 calls;
        // here 6·5/2 = 15.
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 0.34f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 0.76f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 1.13f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 1.53f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 1.07f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 0.49f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 0.87f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 1.42f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Violet, 1.22f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 0.79f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 1.29f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Violet, 1.61f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Red, 0.63f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Violet, 0.96f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 0.88f);
    }

    /// <summary> Синий путь </summary>
    public void level_1_5()
    {
        // The tiers match level_1_4 except that the 1–3 tier's endYear is 1890 and the 3–5 tier
        // starts in 1885 instead of 1872.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1837,
            endYear = 1890,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1847,
            endYear = 1920,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1885,
            endYear = 9999,
            price = 3350f
        });
        // Fifteen calls for six colors. Teal–Violet and Teal–Red both hold 1.25, but the table
        // keeps them as independent entries, so changing one call never affects the other pair.
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Teal, 0.54f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 0.78f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Violet, 1.39f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 1.14f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 1.03f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 0.58f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 1.25f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 1.25f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 1.20f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Violet, 1.76f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Red, 1.49f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Yellow, 1.44f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Red, 0.34f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 0.70f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 0.43f);
    }

    /// <summary> Орбитальная цепь </summary>
    public void level_1_6()
    {
        // Four descriptors. The 1–3 tier starts in 1830, the same year as the 1–2 tier, and the
        // 2–4 and 3–5 tiers both use endYear 9999.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 2,
            startYear = 1830,
            endYear = 1850,
            price = 1000f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1830,
            endYear = 1870,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1850,
            endYear = 9999,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1870,
            endYear = 9999,
            price = 3350f
        });
        // Fifteen calls for six colors, using only six distinct values. Each call writes its own
        // two entries, so a repeated value is not shared: editing Orange–Yellow's 1.25 leaves the
        // other three 1.25 pairs (Teal–Navy, Orange–Red, Violet–Navy) unchanged.
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 0.52f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 0.99f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 1.79f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 1.25f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 0.87f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Violet, 0.52f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Yellow, 1.25f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Navy, 1.71f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Red, 1.25f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 0.87f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 1.25f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Red, 1.79f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 0.52f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 0.99f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 0.52f);
    }

    /// <summary> Кольцо Большой Калининградской </summary>
    public void level_2_1()
    {
        // Three descriptors. The 2–4 tier starts in 1855 here, later than its 1847 in level_1_3,
        // and the first two tiers overlap from 1837 to 1857.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 2,
            startYear = 1825,
            endYear = 1857,
            price = 1000f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1837,
            endYear = 1880,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1855,
            endYear = 9999,
            price = 2250f
        });
        // Ten calls for five colors. This is the first level whose set includes Grey, which Delta
        // handles like any other color: the first call that names a color creates its inner
        // dictionary, and later calls add to it.
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 0.86f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 1.35f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 1.28f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 0.85f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 1.45f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 1.38f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 1.16f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 1.03f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 0.96f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 0.64f);
    }

    /// <summary> Алюминиевый путь до Красносибирска </summary>
    public void level_2_2()
    {
        // Three descriptors from 1–3 up to 3–5 wagons. The 1–3 tier's endYear of 1912 runs past
        // the 3–5 tier's startYear of 1910, so all three spans overlap from 1910 to 1912.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1837,
            endYear = 1912,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1855,
            endYear = 1920,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1910,
            endYear = 9999,
            price = 3350f
        });
        // Ten calls for five colors. For example, Navy–Grey 1.04 ends up as both [Navy][Grey] and
        // [Grey][Navy] = 1.04, so a lookup in this table that starts from either depot finds the
        // same value.
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 1.20f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 1.61f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 1.34f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 1.04f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 1.16f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 1.48f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 1.59f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 0.88f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 0.99f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Grey, 0.60f);
    }

    /// <summary> Юго-восточный круг </summary>
    public void level_2_3()
    {
        // Four descriptors; this is the first level with a 4–6 wagon tier, priced 5000. Each
        // tier's startYear lies inside the previous tier's span: 1855, then 1915, then 1920.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1837,
            endYear = 1915,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1855,
            endYear = 1920,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1915,
            endYear = 1950,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1920,
            endYear = 9999,
            price = 5000f
        });
        // After these fifteen calls, each of the six colors has an inner dictionary holding five
        // entries, one per other color of the level. Entries left there by earlier levels for
        // colors outside this set are not touched.
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Violet, 0.43f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 0.81f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 1.69f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 1.23f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 1.23f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 0.59f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Teal, 1.71f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Red, 1.26f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 1.31f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Teal, 2.04f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 1.71f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 1.71f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 0.56f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 0.91f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 0.46f);
    }

    /// <summary> Восточное обрамление </summary>
    public void level_2_4()
    {
        // Only two descriptors, and both start at 3–5 wagons; the 1–3 and 2–4 tiers used by
        // level_2_3 are absent here.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1915,
            endYear = 1957,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1947,
            endYear = 9999,
            price = 5000f
        });
        // Fifteen calls for six colors. Grey–Red 0.38 is written through Delta(Grey, Red, ...);
        // swapping the argument order would store the same two entries, because the helper always
        // writes both directions.
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 1.22f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 1.11f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 1.64f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 0.96f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 0.68f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 1.14f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Teal, 1.68f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 1.53f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 1.20f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Teal, 0.72f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Grey, 1.37f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Red, 1.03f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 1.96f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 1.57f);
        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Red, 0.38f);
    }

    /// <summary> Сибирская магистраль </summary>
    public void level_2_5()
    {
        // Three descriptors; the last one adds a 5–7 wagon tier at 7500. The 4–6 and 5–7 tiers
        // share endYear 9999.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1915,
            endYear = 1965,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1947,
            endYear = 9999,
            price = 5000f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 5,
            maxVagons = 7,
            startYear = 1967,
            endYear = 9999,
            price = 7500f
        });

        // Twenty-one calls for seven colors (7·6/2 = 21), giving 42 table entries. Violet opens
        // the list with six calls, one for each other color, and each following group is one call
        // shorter.
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Red, 0.70f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 1.14f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Teal, 1.88f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 1.73f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 0.80f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 1.29f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 0.61f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 1.35f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 1.41f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 1.04f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.53f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 1.29f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 1.41f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 1.48f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 1.91f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 0.49f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 1.29f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 1.01f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 1.01f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 0.74f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Grey, 0.58f);
    }

    /// <summary> Черноазимовская диаметраль </summary>
    public void level_2_6()
    {
        // Four descriptors, from 2–4 wagons at 2250 up to 5–7 at 7500. Their startYear rises 1855,
        // 1900, 1930, 1950.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1855,
            endYear = 1930,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1900,
            endYear = 1950,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1930,
            endYear = 9999,
            price = 5000f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 5,
            maxVagons = 7,
            startYear = 1950,
            endYear = 9999,
            price = 7500f
        });
        // Twenty-one calls for seven colors. Red–Navy and Violet–Grey both store 0.29, the
        // smallest values in this level.
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 0.49f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 0.74f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 0.89f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 1.62f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Violet, 1.52f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 1.55f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 0.29f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 0.76f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 1.38f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 1.39f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.45f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 1.01f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Teal, 1.19f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Violet, 1.58f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 1.63f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Teal, 0.97f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Violet, 0.79f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Grey, 0.91f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 0.44f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 0.69f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 0.29f);
    }

    /// <summary> Горный тракт </summary>
    public void level_3_1()
    {
        // Two descriptors. The second writes price = 1500 without the f suffix; C# converts that
        // int implicitly to the float 1500f, so it matches the 1500f written elsewhere.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 2,
            startYear = 1890,
            endYear = 1905,
            price = 1000f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1890,
            endYear = 9999,
            price = 1500
        });
        // Ten calls for five colors. Navy–Yellow holds 2.23, the largest value in the class, and
        // it is stored as given like every other value.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 0.62f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 0.98f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 1.27f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 1.37f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Violet, 0.93f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Teal, 1.53f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 2.23f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Teal, 0.80f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 1.38f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 0.82f);
    }

    /// <summary> Невский контур </summary>
    public void level_3_2()
    {
        // Two descriptors: 1–3 wagons from 1890 and 2–4 from 1925. The 1–3 span runs to 1935, so
        // it overlaps the 2–4 span by ten years.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1890,
            endYear = 1935,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1925,
            endYear = 9999,
            price = 2250f
        });
        // Ten calls for five colors. This set uses Blue rather than Navy, and Delta treats the two
        // as separate keys, so entries stored for one never answer a lookup for the other.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 0.65f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Blue, 0.84f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 1.61f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 1.20f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Blue, 0.43f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 1.41f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Violet, 1.63f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Teal, 1.20f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Violet, 1.45f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 0.76f);

        // Sets the static night flag after the cost table is filled. NightEnvironment touches only
        // isNight, so moving this call earlier in the method would store the same results.
        NightEnvironment();
    }

    /// <summary> Прошлогодние слезы </summary>
    public void level_3_3()
    {
        // Two descriptors, 2–4 wagons at 2250 and 3–5 at 3350, whose year spans overlap from 1945
        // to 1950.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1925,
            endYear = 1950,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1945,
            endYear = 9999,
            price = 3350f
        });
        // Twenty-one calls for seven colors. Blue–Grey 0.32 is both the last call and the smallest
        // value; like every call it fills both directions, so [Grey][Blue] also becomes 0.32.
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 0.52f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 1.12f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Violet, 1.48f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 1.60f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Blue, 1.13f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 0.87f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 1.15f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 1.6f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 1.83f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Blue, 1.36f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.09f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Violet, 0.52f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Teal, 0.95f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Blue, 1.11f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Grey, 1.20f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Teal, 0.88f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Blue, 1.24f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 1.27f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Blue, 0.69f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 0.79f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Grey, 0.32f);
    }

    /// <summary> Железное Озеро </summary>
    public void level_3_4()
    {
        // Three descriptors. The 2–4 tier runs to 1960, so it overlaps the 3–5 tier that starts in
        // 1958, but it ends before the 4–6 tier starts in 1962.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1925,
            endYear = 1960,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1958,
            endYear = 1980,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1962,
            endYear = 9999,
            price = 5000f
        });
        // Twenty-one calls for seven colors, split by blank lines into groups by first color of
        // six, five, four, three, two and one calls. The blank lines only aid reading.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 0.84f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 1.2f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 1.3f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Blue, 1.44f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.28f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 0.87f);

        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 0.92f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 1.09f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Blue, 1.82f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 1.68f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Teal, 1.33f);

        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Yellow, 0.36f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Blue, 1.54f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Grey, 1.4f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Teal, 0.91f);

        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Blue, 1.36f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 1.21f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 0.78f);

        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Grey, 0.51f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Teal, 0.62f);

        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Teal, 0.46f);
    }

    /// <summary> Срединная трасса </summary>
    public void level_3_5()
    {
        // Two descriptors, 3–5 and 4–6 wagons, whose year spans overlap from 1967 to 1980.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1945,
            endYear = 1980,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1967,
            endYear = 9999,
            price = 5000f
        });
        // Twenty-eight calls for eight colors (8·7/2 = 28), giving 56 table entries. Blue and Navy
        // both appear here and stay distinct keys.
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Blue, 1.37f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 0.62f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 1.52f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 1.36f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 1.0f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 1.27f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 0.38f);

        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Red, 0.49f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Violet, 1.44f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Navy, 1.26f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Grey, 1.28f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Orange, 1.42f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Yellow, 0.53f);

        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 1.01f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 0.85f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 0.87f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 1.47f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 1.03f);

        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 0.31f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 0.85f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 1.45f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 1.34f);

        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 0.69f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 1.29f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 1.2f);

        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Orange, 0.77f);
        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Yellow, 0.61f);

        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Yellow, 0.88f);
    }

    /// <summary> Великое Послевоинское кольцо </summary>
    public void level_3_6()
    {
        // Five descriptors, the most of any level except level_4_6. They span every tier from 1–2
        // wagons at 1000 to 4–6 at 5000, with startYear rising 1880, 1885, 1918, 1945, 1965.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 2,
            startYear = 1880,
            endYear = 1905,
            price = 1000f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 1,
            maxVagons = 3,
            startYear = 1885,
            endYear = 1920,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1918,
            endYear = 1950,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1945,
            endYear = 1980,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1965,
            endYear = 9999,
            price = 5000f
        });
        // Twenty-eight calls for eight colors. Red–Teal and Teal–Violet are both 0.39 while
        // Red–Violet is 0.72. Delta enforces no relation between pairs that share a color, so each
        // value stands alone.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 0.39f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 0.72f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 1.17f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 1.75f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Blue, 1.48f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.25f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 0.65f);

        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 0.39f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 0.84f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 1.44f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Blue, 1.64f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 1.41f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 0.81f);

        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 0.68f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 1.25f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Blue, 1.48f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 1.48f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 1.75f);

        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 0.65f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Blue, 0.91f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 1.31f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 1.57f);

        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Blue, 0.39f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 0.79f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 1.21f);

        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Grey, 0.45f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Orange, 0.81f);

        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Orange, 0.65f);
    }

    /// <summary> Красная книга белой библиотеки </summary>
    public void level_4_1()
    {
        // Two descriptors, 2–3 wagons at 1500 and 2–4 at 2250, both starting in 1885. Here the
        // 1500 tier has minVagons 2, where the 1500 tiers of earlier levels use the 1–3 range.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 3,
            startYear = 1885,
            endYear = 1935,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1885,
            endYear = 1950,
            price = 2250f
        });
        // Fifteen calls for six colors. Adding a call for a pair already listed here, in either
        // order, would replace both of its entries with the later value, because the helper writes
        // [A][B] and [B][A] on every call.
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 1.36f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 1.24f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 1.07f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Violet, 1.63f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Red, 1.17f);

        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 0.56f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Teal, 1.60f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Violet, 0.49f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Red, 1.70f);

        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Teal, 1.50f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Violet, 0.56f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Red, 1.60f);

        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 1.46f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Red, 0.63f);


        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Red, 1.56f);
    }

    /// <summary> Озвучка мегафоночных надписей </summary>
    public void level_4_2()
    {
        // Two descriptors. The 2–4 tier starts in 1825, a century before the 2–3 tier's 1925, so
        // the descriptors here are not listed in startYear order.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 3,
            startYear = 1925,
            endYear = 1935,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1825,
            endYear = 1950,
            price = 2250f
        });
        // Twenty-one calls for seven colors. Violet–Teal and Orange–Navy both hold exactly 1.00.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 1.08f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 1.03f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 1.71f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 0.29f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.2f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 0.62f);

        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 0.58f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 1.26f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 1.05f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 1.58f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Teal, 1.00f);

        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Yellow, 0.74f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Navy, 1.00f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Grey, 1.12f);
        Delta(Depot.DepotColor.Orange, Depot.DepotColor.Teal, 0.95f);

        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Navy, 1.05f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 0.86f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Teal, 1.05f);

        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 1.17f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Teal, 0.58f);

        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Teal, 0.65f);
    }

    /// <summary> Московская Окружная </summary>
    public void level_4_3()
    {
        // Three descriptors. The middle one sets forceVagon to VagonType.PassengerJap4, and the
        // third has the same wagon range and price with no forceVagon, so the two differ only in
        // that field and in startYear (1955 against 1957).
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1945,
            endYear = 1960,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1955,
            endYear = 9999,
            price = 5000f,
            forceVagon = VagonType.PassengerJap4
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1957,
            endYear = 9999,
            price = 5000f
        });
        // Twenty-eight calls for eight colors. Blue–Grey 0.09 is the smallest value in the class,
        // and Delta stores it unchanged like any other.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 0.75f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 0.48f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 0.36f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 1.17f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Blue, 1.19f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.23f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 1.19f);

        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 0.97f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 0.88f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 0.89f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Blue, 0.91f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 0.95f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 0.91f);

        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 0.52f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 1.47f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Blue, 1.60f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 1.60f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 1.45f);

        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 1.35f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Blue, 1.36f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 1.40f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 1.36f);

        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Blue, 0.81f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 0.85f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 0.81f);

        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Grey, 0.09f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Orange, 0.45f);

        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Orange, 0.49f);
    }

    /// <summary> Радиоактивный контур </summary>
    public void level_4_4()
    {
        // Same three-descriptor shape as level_4_3, except that the first tier runs to 1978 and
        // the unforced 4–6 tier starts in 1970.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1945,
            endYear = 1978,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1955,
            endYear = 9999,
            price = 5000f,
            forceVagon = VagonType.PassengerJap4
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1970,
            endYear = 9999,
            price = 5000f
        });
        // Twenty-eight calls over the same eight colors as level_4_3, with different values.
        // Because each level writes every pair of its colors, running this method after level_4_3
        // replaces all 56 entries that level wrote.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 0.67f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 0.62f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 0.40f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 1.20f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Blue, 1.81f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.87f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 1.24f);

        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 0.83f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 0.61f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 0.58f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Blue, 1.19f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 1.24f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 1.46f);

        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 0.27f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 1.34f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Blue, 1.19f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 1.19f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 1.21f);

        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 1.14f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Blue, 1.41f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 1.47f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 0.89f);

        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Blue, 0.72f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 0.78f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 0.99f);

        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Grey, 0.13f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Orange, 0.83f);

        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Orange, 0.89f);
    }

    /// <summary> TheСтанция </summary>
    public void level_4_5()
    {
        // Three descriptors. The first two set forceVagon to PassengerJap4 and PassengerJap5, and
        // the 5–7 tier costs 6000 here, against the 7500 of the unforced 5–7 tiers in level_2_5
        // and level_2_6.
        TrainFactory.SetCustomDescriptors(
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1999,
            endYear = 9999,
            price = 5000f,
            forceVagon = VagonType.PassengerJap4
        },
        new TrainFactory.Descriptor
        {
            minVagons = 5,
            maxVagons = 7,
            startYear = 2010,
            endYear = 9999,
            price = 6000f,
            forceVagon = VagonType.PassengerJap5
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1999,
            endYear = 9999,
            price = 5000f
        });
        // Twenty-eight calls for eight colors. Red–Yellow is exactly 1.00, and as with every pair,
        // both [Red][Yellow] and [Yellow][Red] receive it.
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Teal, 1.13f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Violet, 0.36f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Navy, 0.66f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Yellow, 1.00f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Blue, 0.85f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Grey, 1.68f);
        Delta(Depot.DepotColor.Red, Depot.DepotColor.Orange, 1.28f);

        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Violet, 1.10f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Navy, 1.40f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Yellow, 1.70f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Blue, 0.58f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Grey, 1.03f);
        Delta(Depot.DepotColor.Teal, Depot.DepotColor.Orange, 1.21f);

        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Navy, 0.39f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Yellow, 0.73f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Blue, 0.83f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Grey, 0.83f);
        Delta(Depot.DepotColor.Violet, Depot.DepotColor.Orange, 0.83f);

        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Yellow, 0.55f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Blue, 1.13f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Grey, 1.19f);
        Delta(Depot.DepotColor.Navy, Depot.DepotColor.Orange, 0.83f);

        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Blue, 1.46f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Grey, 0.94f);
        Delta(Depot.DepotColor.Yellow, Depot.DepotColor.Orange, 0.58f);

        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Grey, 1.13f);
        Delta(Depot.DepotColor.Blue, Depot.DepotColor.Orange, 1.31f);

        Delta(Depot.DepotColor.Grey, Depot.DepotColor.Orange, 0.45f);

        // One of the two levels that set the night flag. As in level_3_2, the call comes last, and
        // its position does not change what the cost table holds.
        NightEnvironment();
    }

    /// <summary> ЖТК "Подмосковье" </summary>
    public void level_4_6()
    {
        // Six descriptors, the most of any level, covering tiers from 2–3 wagons at 1500 through
        // the forced PassengerJap4 and PassengerJap5 tiers. The method makes no Delta calls, so
        // TrainCostCorrection keeps whatever entries earlier calls left in it.
        TrainFactory.SetCustomDescriptors(

        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 3,
            startYear = 1900,
            endYear = 1920,
            price = 1500f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 2,
            maxVagons = 4,
            startYear = 1900,
            endYear = 1950,
            price = 2250f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 3,
            maxVagons = 5,
            startYear = 1945,
            endYear = 1980,
            price = 3350f
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1965,
            endYear = 9999,
            price = 5000f,
            forceVagon = VagonType.PassengerJap4
        },
        new TrainFactory.Descriptor
        {
            minVagons = 5,
            maxVagons = 7,
            startYear = 2000,
            endYear = 9999,
            price = 6000f,
            forceVagon = VagonType.PassengerJap5
        },
        new TrainFactory.Descriptor
        {
            minVagons = 4,
            maxVagons = 6,
            startYear = 1970,
            endYear = 9999,
            price = 5000f
        });
    }

    /// <summary>
    /// Static and readable from anywhere, but only this class can set it. The constructor writes
    /// false and NightEnvironment writes true, so across all instances it holds whichever of those
    /// two ran last.
    /// </summary>
    public static bool isNight { get; private set; }

    /// <summary>
    /// The only writer of true to isNight. It is called by level_3_2 and level_4_5 and has no other
    /// effect.
    /// </summary>
    void NightEnvironment()
    {
        isNight = true;
    }

    /// <summary>
    /// Stores delta as the value for both orders of the two colors. With recursive left at its
    /// default true, it first calls itself with the colors swapped and recursive false, which
    /// writes [depotB][depotA]; then it writes [depotA][depotB]. Passing false directly writes only
    /// one direction. Example: Delta(Red, Navy, 1.08f) leaves TrainCostCorrection[Navy][Red] = 1.08
    /// and [Red][Navy] = 1.08.
    /// </summary>
    void Delta(Depot.DepotColor depotA, Depot.DepotColor depotB, float delta, bool recursive = true)
    {
        // The swapped call passes false, so it skips this branch and the recursion stops after one
        // step. Without that guard each call would swap again and recurse without end.
        if (recursive)
            Delta(depotB, depotA, delta, false);

        // Inner dictionary for depotA, keyed by the other color.
        Dictionary<Depot.DepotColor, float> deltas;
        // On the first call for a color no inner dictionary exists yet, so one is created and
        // stored in both the outer map and the local in one chained assignment; later calls for
        // that color reuse it. The outer TrainCostCorrection table itself must already exist on
        // The.Game.
        if (!The.Game.TrainCostCorrection.TryGetValue(depotA, out deltas))
            The.Game.TrainCostCorrection[depotA] = deltas = new Dictionary<Depot.DepotColor, float>();
        // The dictionary indexer adds the key or overwrites it, so a repeated pair keeps the last
        // value. When depotA equals depotB, both writes land on the same key and leave a single
        // entry.
        deltas[depotB] = delta;
    }
}
