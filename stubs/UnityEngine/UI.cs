// Stand-in for Unity's UnityEngine (not Unity): UnityEvents, EventSystems (EventTrigger) and UI components (state only, nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    // A serialized listener (as wired in the editor; the host adds them with Host.AddPersistentListener): Instantiate remaps its target.
    [Serializable] class PersistentCall { public Object target; public string method; public object argument; }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> persistent = new List<PersistentCall>();
        protected void InvokePersistent(object arg, bool hasArg)
        {
            foreach (var p in persistent.ToArray())
            {
                if (!Object.Alive(p.target)) continue;
                var ms = p.target.GetType().GetMethods().Where(m => m.Name == p.method).ToArray();
                var one = ms.FirstOrDefault(m => m.GetParameters().Length == 1);
                var m0 = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
                try
                {
                    if (p.argument != null && one != null) one.Invoke(p.target, new[] { p.argument });
                    else if (hasArg && one != null) one.Invoke(p.target, new[] { arg });
                    else if (m0 != null) m0.Invoke(p.target, null);
                    else Debug.LogError("Persistent listener " + p.method + " not found on " + p.target);
                }
                catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => InvokePersistent(null, false);
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { InvokePersistent(arg0, true); foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
        public Vector2 position;
    }
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }
    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> delegates = new List<Entry>();
        void Execute(EventTriggerType id, BaseEventData data)
        {
            if (delegates == null) return;
            foreach (var e in delegates.ToArray()) if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
        }
        public virtual void OnPointerEnter(BaseEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(BaseEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(BaseEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(BaseEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(BaseEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        string[] Lines => (text ?? "").Split('\n');
        /// <summary>
        /// This is a rough estimate, the longest line's character count times half the font size,
        /// where Unity measures the laid-out text with the font. For example, "ab\ncde" at size 14
        /// gives 21.
        /// </summary>
        public float preferredWidth => Lines.Max(l => l.Length) * fontSize * 0.5f;
        public float preferredHeight => Lines.Length * fontSize * 1.2f;
    }

    [Serializable]
    public struct SpriteState { public Sprite highlightedSprite, pressedSprite, disabledSprite; }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
        protected bool Usable => enabled && gameObject.activeInHierarchy && interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Unlike Unity, whose Button reacts only to a left-button PointerEventData, this stub
        /// takes any BaseEventData and ignores which button was pressed.
        /// </summary>
        public virtual void OnPointerClick(BaseEventData eventData) { if (Usable) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
        /// <summary>
        /// As with Button, Unity's Toggle ignores clicks that are not from the left button, but
        /// this stub toggles on any event data.
        /// </summary>
        public virtual void OnPointerClick(BaseEventData eventData) { if (Usable) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public RectTransform handleRect;
        [SerializeField] float m_Min, m_Max = 1f, m_Value;
        [SerializeField] bool m_Whole;
        public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value); } }
        public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_Whole; } set { m_Whole = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }
        /// <summary>
        /// Only the value changes here; Unity's Slider also moves the handle, but this stub never
        /// touches handleRect.
        /// </summary>
        void Set(float v)
        {
            v = Mathf.Clamp(v, Mathf.Min(m_Min, m_Max), Mathf.Max(m_Min, m_Max));
            if (m_Whole) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v; onValueChanged.Invoke(v);
        }
    }

    public class CanvasScaler : MonoBehaviour { public float scaleFactor = 1f; }
    public class Shadow : MonoBehaviour { public Color effectColor = new Color(0, 0, 0, 0.5f); }
}
