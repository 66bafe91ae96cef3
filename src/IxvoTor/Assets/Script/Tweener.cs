/*
 * Runs time-based callbacks from one hidden GameObject, which the first Start or Delay creates.
 * Each tween gets an increasing id for Stop. Every Update advances each tween by the frame's
 * delta, except while its waiter returns true. It calls back with progress 0..1 (eased when an
 * easing is given), or with the raw elapsed seconds when the duration is infinite. Delays call
 * back once, when their time is up; tweens call back every frame and flag the first and last call
 * in the shared Info.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tweener : MonoBehaviour
{
    // Returns true while the tween has to hold (the game is paused).
    public delegate bool Waiter();

    // Penner's easing: time, begin value, change of value, duration.
    public delegate float Easing(float t, float begin, float change, float duration);

    public class Info
    {
        public bool first;
        public bool last;
    }

    private class Tween
    {
        public int id;
        public float duration;
        public float elapsed;
        public bool delay;
        public bool stopped;
        public Action<float, Info> callback;
        public Easing easing;
        public Waiter waiter;
        public Action last;
        public Info info = new Info() { first = true };
    }

    private static Tweener _instance;
    private static int _nextId = 1;

    private List<Tween> _tweens = new List<Tween>();

    #region Public

    public static int Start(float duration, Action<float, Info> callback, Easing easing = null, Waiter waiter = null, Action last = null)
    {
        return Add(duration, callback, easing, waiter, last, false);
    }

    public static int Start(float duration, Action<float> callback, Easing easing = null, Waiter waiter = null, Action last = null)
    {
        return Add(duration, (t, info) => callback(t), easing, waiter, last, false);
    }

    public static int Delay(float duration, Action<float> callback, Waiter waiter = null)
    {
        // The callback runs once with t 1 when the time is up; a zero duration fires on the next
        // Update.
        return Add(duration, (t, info) => callback(t), null, waiter, null, true);
    }

    // The duration is a double so that `delegate { }` with two arguments picks the overload above,
    // while `delegate() { }` and `() => { }` come here.
    public static int Delay(double duration, Action callback, Waiter waiter = null)
    {
        return Add((float) duration, (t, info) => callback(), null, waiter, null, true);
    }

    public static void Stop(int id)
    {
        if (!_instance)
        {
            return;
        }
        for (int i = 0; i < _instance._tweens.Count; ++i)
        {
            Tween tween = _instance._tweens[i];
            if (tween.id == id)
            {
                // Update iterates over a copy of the list, so marking the tween stopped keeps a
                // tween stopped during that pass from being called. An unknown or finished id does
                // nothing.
                tween.stopped = true;
                _instance._tweens.RemoveAt(i);
                return;
            }
        }
    }

    #endregion

    #region Easing

    public static float Linear(float t, float b, float c, float d)
    {
        return c * t / d + b;
    }

    public static float QuadEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t + b;
    }

    public static float CubicEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t + b;
    }

    public static float SineEaseIn(float t, float b, float c, float d)
    {
        return -c * Mathf.Cos(t / d * (Mathf.PI / 2f)) + c + b;
    }

    public static float ExpoEaseIn(float t, float b, float c, float d)
    {
        // Returns exactly b at t 0, where the formula would leave c / 1024 above it; ExpoEaseOut
        // likewise returns exactly b + c at t == d.
        return t == 0f ? b : c * Mathf.Pow(2f, 10f * (t / d - 1f)) + b;
    }

    public static float ExpoEaseOut(float t, float b, float c, float d)
    {
        return t == d ? b + c : c * (-Mathf.Pow(2f, -10f * t / d) + 1f) + b;
    }

    public static float CircEaseInOut(float t, float b, float c, float d)
    {
        // Time is measured in half durations: the first half eases in along a quarter circle to b
        // + c/2, the second eases out to b + c.
        t /= d / 2f;
        if (t < 1f)
        {
            return -c / 2f * (Mathf.Sqrt(1f - t * t) - 1f) + b;
        }
        t -= 2f;
        return c / 2f * (Mathf.Sqrt(1f - t * t) + 1f) + b;
    }

    #endregion

    #region MonoBehaviour

    void Update()
    {
        float delta = Time.deltaTime;
        // Callbacks may start and stop tweens.
        foreach (Tween tween in _tweens.ToArray())
        {
            if (tween.stopped || (tween.waiter != null && tween.waiter()))
            {
                continue;
            }
            tween.elapsed += delta;
            // A finished tween leaves the list before its last callback, so Stop with its id from
            // that callback finds nothing.
            bool done = tween.elapsed >= tween.duration;
            if (tween.delay && !done)
            {
                continue;
            }
            if (done)
            {
                tween.stopped = true;
                _tweens.Remove(tween);
            }

            float t;
            // An infinite duration never ends; the callback gets elapsed seconds and no easing is
            // applied.
            if (float.IsPositiveInfinity(tween.duration))
            {
                t = tween.elapsed;
            }
            else
            {
                // When done, t is exactly 1 even if the elapsed time overshot, so the last call
                // lands on the end value.
                t = done ? 1f : tween.elapsed / tween.duration;
                if (tween.easing != null)
                {
                    // Easings get begin 0, change 1 and duration 1, so they only reshape the
                    // fraction: QuadEaseIn turns 0.5 into 0.25.
                    t = tween.easing(t, 0f, 1f, 1f);
                }
            }

            tween.info.last = done;
            // An exception from the callback or from last is logged and the other tweens still
            // run; last is skipped if the callback throws.
            try
            {
                tween.callback(t, tween.info);
                if (done && tween.last != null)
                {
                    tween.last();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            tween.info.first = false;
        }
    }

    /// <summary>
    /// Destroying the object drops all tweens, and clearing _instance makes the next Start or Delay
    /// create a new object.
    /// </summary>
    void OnDestroy()
    {
        foreach (Tween tween in _tweens)
        {
            tween.stopped = true;
        }
        _tweens.Clear();
        if (_instance == this)
        {
            _instance = null;
        }
    }

    #endregion

    #region Private

    private static int Add(float duration, Action<float, Info> callback, Easing easing, Waiter waiter, Action last, bool delay)
    {
        if (!_instance)
        {
            _instance = new GameObject("Tweener").AddComponent<Tweener>();
        }
        Tween tween = new Tween()
        {
            id = _nextId++,
            duration = duration,
            delay = delay,
            callback = callback,
            easing = easing,
            waiter = waiter,
            last = last
        };
        _instance._tweens.Add(tween);
        return tween.id;
    }

    #endregion
}
