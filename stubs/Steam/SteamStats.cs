// Stands in for Steam (not Steam): the player's stats, kept through SteamPlayerPrefs.
using System.Collections.Generic;

public static class SteamStats
{
    private const string KeyPrefix = "Stat.";

    // Values changed since the start; Save writes them.
    private static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
    private static readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

    public static void TrainDelivered()
    {
        Add("TrainsDelivered", 1);
    }

    public static void WrongCity()
    {
        Add("WrongCities", 1);
    }

    public static void TrainCrashed()
    {
        Add("TrainsCrashed", 1);
    }

    public static void TrainCrashedItself()
    {
        Add("TrainsCrashedItself", 1);
    }

    public static void Destroyed(int penalty)
    {
        Add("ObjectsDestroyed", 1);
        Add("DestroyedWorth", penalty);
    }

    public static void AnimalDestroyed()
    {
        Add("AnimalsDestroyed", 1);
    }

    public static void TreeDestroyed()
    {
        Add("TreesDestroyed", 1);
    }

    public static void RailTilesBuilt(int count)
    {
        Add("RailTilesBuilt", count);
    }

    public static void RocketLaunched()
    {
        SetFlag("RocketLaunched");
    }

    public static void LevelFailed()
    {
        Add("LevelsFailed", 1);
    }

    public static void SeasonPassed(int season)
    {
        SetFlag("SeasonPassed" + season);
    }

    public static void MaxRailsOnWonLevel(int rails)
    {
        Max("MaxRailsOnWonLevel", rails);
    }

    public static void StampsCollected(int stamps)
    {
        Max("StampsCollected", stamps);
    }

    public static void FirstTrainWentLast()
    {
        SetFlag("FirstTrainWentLast");
    }

    public static void Destroy100kAndWin()
    {
        SetFlag("Destroy100kAndWin");
    }

    public static void Speed2xPart(float part)
    {
        Max("Speed2xPart", part);
    }

    public static void Speed4xPart(float part)
    {
        Max("Speed4xPart", part);
    }

    public static void NoPause()
    {
        SetFlag("NoPause");
    }

    public static void SimultaneousTrains(int trains)
    {
        Max("SimultaneousTrains", trains);
    }

    public static void Save()
    {
        foreach (KeyValuePair<string, int> pair in _ints)
        {
            SteamPlayerPrefs.SetInt(KeyPrefix + pair.Key, pair.Value);
        }
        foreach (KeyValuePair<string, float> pair in _floats)
        {
            SteamPlayerPrefs.SetFloat(KeyPrefix + pair.Key, pair.Value);
        }
    }

    private static int GetInt(string name)
    {
        int value;
        return _ints.TryGetValue(name, out value) ? value : SteamPlayerPrefs.GetInt(KeyPrefix + name, 0);
    }

    private static float GetFloat(string name)
    {
        float value;
        return _floats.TryGetValue(name, out value) ? value : SteamPlayerPrefs.GetFloat(KeyPrefix + name, 0f);
    }

    private static void Add(string name, int amount)
    {
        _ints[name] = GetInt(name) + amount;
    }

    private static void Max(string name, int value)
    {
        if (value > GetInt(name))
        {
            _ints[name] = value;
        }
    }

    // Comparing this way ignores NaN (a part of a level time of zero).
    private static void Max(string name, float value)
    {
        if (value > GetFloat(name))
        {
            _floats[name] = value;
        }
    }

    private static void SetFlag(string name)
    {
        _ints[name] = 1;
    }
}
