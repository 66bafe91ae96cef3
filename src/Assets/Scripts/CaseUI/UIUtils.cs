/*
 * Static UI helpers: converting a world position to screen pixels with the main camera, and
 * applying optional sprites to a button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUtils
{
    public static Vector3 WorldToUI(Vector3 worldPos)
    {
        return Camera.main.WorldToScreenPoint(worldPos);
    }

    /// <summary>
    /// Null sprites leave existing values untouched. SpriteState is a struct, so it is copied,
    /// edited and assigned back.
    /// </summary>
    public static void SetupButton(Button button, Sprite normal = null, Sprite over = null, Sprite pressed = null, Sprite disabled = null)
    {
        if (normal) {
            button.GetComponent<Image>().sprite = normal;
        }
        SpriteState spriteState = button.spriteState;
        if (over) {
            spriteState.highlightedSprite = over;
        }
        if (pressed) {
            spriteState.pressedSprite = pressed;
        }
        if (disabled) {
            spriteState.disabledSprite = disabled;
        }
        button.spriteState = spriteState;
    }
}
