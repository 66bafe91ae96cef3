/*
 * Holds the player's balance and the running total spent. Every Change floats a signed label from
 * the change's screen point, which rises and fades for 1.5 seconds through Tweener and is then
 * destroyed. Prepare and FormatNum turn amounts into whole dollars with invariant thousands
 * separators.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class Money
{
    private const float LabelTime = 1.5f;
    private const float LabelRise = 40f;

    public Money(float startValue)
    {
        Value = startValue;
    }

    public float Value
    {
        get;
        private set;
    }

    // The sum of all expenses, as a positive amount.
    public float Spent
    {
        get;
        private set;
    }

    public string StringValue
    {
        get { return Prepare(Value); }
    }

    public void Change(float amount, Vector3 worldPosition)
    {
        Value += amount;
        if (amount < 0f)
        {
            // The amount is negative here, so subtracting adds its size: a change of -250 adds
            // 250.
            Spent -= amount;
        }
        ShowLabel(amount, worldPosition);
    }

    public static string Prepare(float value, bool showSign = false)
    {
        double rounded = Math.Round(value, MidpointRounding.AwayFromZero);
        // The sign comes from the rounded value, so -0.4 shows as "$0" with no minus, and -0.5 as
        // "-$1". showSign adds "+" only to amounts that round above zero.
        string sign = rounded < 0 ? "-" : (showSign && rounded > 0 ? "+" : string.Empty);
        return sign + "$" + FormatNum(Mathf.Abs(value));
    }

    public static string FormatNum(float value)
    {
        return Math.Round(value, MidpointRounding.AwayFromZero).ToString("#,0", CultureInfo.InvariantCulture);
    }

    private static void ShowLabel(float amount, Vector3 worldPosition)
    {
        UIRoot ui = UIRoot.instance;
        // There is no label without a UI root or a prefab, or for a change of zero.
        if (ui == null || amount == 0f || ui.moneyChangeLabelPrefab == null)
        {
            return;
        }

        GameObject label = UnityEngine.Object.Instantiate(ui.moneyChangeLabelPrefab) as GameObject;
        label.transform.SetParent(ui.textsLayer, false);
        Vector3 start = UIUtils.WorldToUI(worldPosition);
        label.transform.position = start;

        Text text = label.GetComponentInChildren<Text>();
        Color color = Color.white;
        if (text != null)
        {
            text.text = Prepare(amount, true);
            color = text.color;
        }
        float alpha = color.a;

        // Drifts up and fades out, then goes away.
        Tweener.Start(LabelTime, (t, info) =>
        {
            // The label may already be gone, as when its layer is destroyed; the tween then runs
            // out doing nothing.
            if (!label)
            {
                return;
            }
            label.transform.position = start + Vector3.up * LabelRise * t;
            if (text != null)
            {
                color.a = alpha * (1f - t);
                text.color = color;
            }
            if (info.last)
            {
                UnityEngine.Object.Destroy(label);
            }
        });
    }
}
