/*
 * Hides or shows an object by switching the enabled flag of every Renderer on it and, recursively,
 * on all its descendants; the objects stay active, so their scripts keep running.
 */
using UnityEngine;

public static class GameObjectPlus
{
    public static void Hide(GameObject gameObject)
    {
        SetRenderersEnabled(gameObject, false);
    }

    public static void Show(GameObject gameObject)
    {
        SetRenderersEnabled(gameObject, true);
    }

    private static void SetRenderersEnabled(GameObject gameObject, bool enabled)
    {
        foreach (Renderer renderer in gameObject.GetComponents<Renderer>())
        {
            renderer.enabled = enabled;
        }
        foreach (Transform child in gameObject.transform)
        {
            SetRenderersEnabled(child.gameObject, enabled);
        }
    }
}
