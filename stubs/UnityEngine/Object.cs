// Stand-in for Unity's UnityEngine (not Unity): Object, GameObject, Component, Transform, RectTransform, Behaviour, MonoBehaviour, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value ?? ""; } }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
        public override int GetHashCode() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static void Destroy(Object obj) => Host.Destroy(obj, 0f);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var go in Host.scene.ToArray())
                if (Alive(go) && go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go)) r.Add(go);
                    foreach (var c in go.comps) if (type.IsInstanceOfType(c)) r.Add(c);
                }
            return r.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, isAsset;
        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool asset)
        {
            this.name = name; isAsset = asset;
            tr = new Transform { go = this }; comps.Add(tr);
            if (!asset) Host.scene.Add(this);
        }

        public Transform transform => tr;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (tr.parent == null || tr.parent.go.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy; self = value; Host.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform)) return tr as RectTransform ?? ToRect();
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0 == typeof(Collider) ? typeof(BoxCollider) : rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this; comps.Add(c);
            if (c is MonoBehaviour mb && !isAsset && activeInHierarchy) Host.Awake(mb);
            return c;
        }
        RectTransform ToRect()
        {
            var old = tr; var r = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, _parent = old._parent, children = old.children };
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = r;
            foreach (var ch in r.children) ch._parent = r;
            old.destroyed = true; comps[0] = r; tr = r; return r;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => InChildren<T>().FirstOrDefault();
        IEnumerable<T> InChildren<T>()
        {
            if (!activeInHierarchy) yield break;
            foreach (var c in comps.ToArray()) if (c is T t) yield return t;
            foreach (var ch in tr.children.ToArray()) foreach (var t in ch.go.InChildren<T>()) yield return t;
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();

        public static GameObject Find(string name)
        {
            // The name is compared as a whole in this stub, so a name containing '/' is not walked
            // as a hierarchy path, as Unity does.
            foreach (var go in Host.scene) if (Alive(go) && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Renderer renderer => go.renderer;
        public Collider collider => go.collider;
        public AudioSource audio => go.audio;
        public Animation animation => go.animation;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return _parent == null ? lp : _parent.TransformPoint(lp); }
            set { lp = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? lr : _parent.rotation * lr; }
            set { lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        /// <summary>
        /// The point is scaled by lossyScale and then rotated by the world rotation. Under a
        /// rotated parent with non-uniform scale, this loses the skew that Unity's full
        /// localToWorld matrix would give.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, this) || ReferenceEquals(p, _parent)) return;
            for (var q = p; q != null; q = q._parent) if (q == this) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation; bool was = go.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p; if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                if (p != null) { Vector3 s = p.lossyScale; ls = new Vector3(s.x == 0 ? 0 : ws.x / s.x, s.y == 0 ? 0 : ws.y / s.y, s.z == 0 ? 0 : ws.z / s.z); }
                else ls = ws;
            }
            if (p != null && p.go.isAsset != go.isAsset) Host.SetAsset(go, p.go.isAsset);
            Host.HierarchyChanged(go, was);
        }
        public Transform FindChild(string n) => Find(n);
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/')) { t = t.children.FirstOrDefault(c => c.go.name == part); if (t == null) return null; }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 eulers, Space space)
        {
            var q = Quaternion.Euler(eulers);
            if (space == Space.Self) lr = lr * q; else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            if (space == Space.Self) lr = lr * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// In this stub anchoredPosition is just the x and y of localPosition, with anchors and
        /// parent size ignored, unlike Unity.
        /// </summary>
        public Vector2 anchoredPosition { get { return lp; } set { lp = new Vector3(value.x, value.y, lp.z); } }
        /// <summary>
        /// The rect comes from sizeDelta and pivot alone, while Unity adds the parent's size times
        /// (anchorMax minus anchorMin). The two agree only when both anchors are equal. For
        /// example, sizeDelta (100,50) with pivot (0.5,0.5) gives x -50, y -25, width 100, height
        /// 50.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin)); corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax)); corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// Setting enabled only flips the flag in this stub, whereas Unity also sends OnEnable or
        /// OnDisable to a MonoBehaviour when the value changes.
        /// </summary>
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Msg.Find(GetType(), methodName, value == null ? 0 : 1) ?? Msg.Find(GetType(), methodName, 1 - (value == null ? 0 : 1));
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            return e == null ? null : Host.StartCoroutine(this, e);
        }

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.t + time, frame = Time.frameCount });
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal IEnumerator routine;
        internal int kind, frame; internal double at; internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // Instantiate: a new hierarchy with fresh component instances, serialized fields copied, inner references remapped.
    static class Cloner
    {
        sealed class RefEq : IEqualityComparer<object> { public new bool Equals(object a, object b) => ReferenceEquals(a, b); public int GetHashCode(object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material mat) return new Material(mat) { name = mat.name + "(Clone)" };
            GameObject src = (original as GameObject) ?? (original as Component)?.go;
            if (src == null)
            {
                var o = (Object)typeof(Object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                o.id = ++Object.nextId; o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(new RefEq());
            var root = Build(src, map);
            root.tr.lp = pos ?? src.tr.position; root.tr.lr = rot ?? src.tr.rotation; root.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
            Host.AwakeTree(root);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, false) { self = src.self, tag = src.tag };
            map[src] = g;
            foreach (var c in src.comps)
            {
                Component n;
                if (c is Transform t)
                {
                    n = t is RectTransform ? (Component)g.AddComponent<RectTransform>() : g.tr;
                    g.tr.lp = t.lp; g.tr.lr = t.lr; g.tr.ls = t.ls;
                    if (t is RectTransform rs && g.tr is RectTransform rd) { rd.sizeDelta = rs.sizeDelta; rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; rd.pivot = rs.pivot; }
                }
                else { n = (Component)Activator.CreateInstance(c.GetType(), true); n.go = g; g.comps.Add(n); }
                map[c] = n;
            }
            foreach (var ch in src.tr.children)
            {
                var cg = Build(ch.go, map);
                cg.tr._parent = g.tr; g.tr.children.Add(cg.tr);
            }
            return g;
        }

        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)) list.Add(f);
                return fieldCache[type] = list.ToArray();
            }
        }
        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return Element(t);
        }
        static bool Element(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            (t.IsValueType && (t.Namespace == "UnityEngine" || t.IsSerializable)) ||
            (t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType);

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        }
        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) r.Add(Copy(e, map, depth));
                return r;
            }
            if (depth > 7) return null;
            var t = v.GetType();
            var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
