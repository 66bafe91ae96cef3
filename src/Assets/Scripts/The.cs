/*
 * Static holder for the current Game, the zen-mode switch and a version string.
 */
using UnityEngine;

public class The
{
    private static bool _zenMode;

    public static string version = "1.0.2";

    public static Game Game
    {
        get;
        set;
    }

    public static bool ZenMode
    {
        get { return _zenMode; }
        set { _zenMode = value; }
    }
}
