/*
 * Small extension helpers for arrays, lists and UI rect transforms: an in-order loop over an
 * array, a shuffle handed on to Utils.ShuffleArray, a RectTransform lookup, and setters that
 * change one axis of an anchor or anchored position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CommonExtensions
{
    /// <summary>
    /// Calls action on each element from index 0 up; a null array throws when its Length is read.
    /// </summary>
    public static void ForEach<T>(this T[] array, Action<T> action)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            action(array[i]);
        }
    }

    public static void ShuffleArray<T>(this IList<T> list)
    {
        Utils.ShuffleArray(list);
    }

    public static RectTransform GetRectTransform(this GameObject gameObject)
    {
        return gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// anchorMin is a Vector2 value, so it is copied, its x is changed and the copy is written
    /// back; y stays as it was.
    /// </summary>
    public static void SetMinAnchorX(this RectTransform transform, float value)
    {
        Vector2 anchor = transform.anchorMin;
        anchor.x = value;
        transform.anchorMin = anchor;
    }

    public static void SetMaxAnchorX(this RectTransform transform, float value)
    {
        Vector2 anchor = transform.anchorMax;
        anchor.x = value;
        transform.anchorMax = anchor;
    }

    public static void SetAnchoredPosition(this RectTransform transform, Vector2 position)
    {
        transform.anchoredPosition = position;
    }

    public static void SetAnchoredPositionX(this RectTransform transform, float value)
    {
        Vector2 position = transform.anchoredPosition;
        position.x = value;
        transform.anchoredPosition = position;
    }

    /// <summary>
    /// Adds offset to the current x, e.g. x 120 with offset -20 gives 100.
    /// </summary>
    public static void MoveAnchoredPositionX(this RectTransform transform, float offset)
    {
        Vector2 position = transform.anchoredPosition;
        position.x += offset;
        transform.anchoredPosition = position;
    }
}
