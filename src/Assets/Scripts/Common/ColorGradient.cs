/*
 * Blends evenly along a list of colours, which are converted from Color32 once at construction.
 */
using UnityEngine;

public class ColorGradient
{
    private readonly Color[] _colors;

    public ColorGradient(Color32[] colors)
    {
        _colors = new Color[colors.Length];
        for (int i = 0; i < colors.Length; ++i)
        {
            _colors[i] = colors[i];
        }
    }

    // t in 0..1 runs evenly across the colours, the first at 0 and the last at 1.
    public Color Value(float t)
    {
        if (_colors.Length == 0)
        {
            return Color.white;
        }
        if (_colors.Length == 1)
        {
            return _colors[0];
        }
        // With three colours, t 0.75 gives position 1.5, half way from the second colour to the
        // third. t 1 gives 2, which is held at index 1 with weight 1, so the result is exactly the
        // last colour.
        float position = Mathf.Clamp01(t) * (_colors.Length - 1);
        int index = Mathf.Min(Mathf.FloorToInt(position), _colors.Length - 2);
        return Color.Lerp(_colors[index], _colors[index + 1], position - index);
    }
}
