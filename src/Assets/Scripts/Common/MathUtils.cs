/*
 * Small float and vector helpers: clamping with the value written between its bounds, squaring,
 * squared distance, and rounding of each vector component.
 */
using UnityEngine;

public static class MathUtils
{
    public static float MinMax(float min, float value, float max)
    {
        return value < min ? min : (value > max ? max : value);
    }

    public static float Sqr(float value)
    {
        return value * value;
    }

    public static float DistanceSquare(Vector3 a, Vector3 b)
    {
        return (a - b).sqrMagnitude;
    }

    public static Vector3 Round(Vector3 vector)
    {
        return new Vector3(Mathf.Round(vector.x), Mathf.Round(vector.y), Mathf.Round(vector.z));
    }
}
