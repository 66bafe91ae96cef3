// Stand-in for Unity's UnityEngine (not Unity): the host entry (scenes, frame loop, input feed), messages, Time, Input, Application, Debug, Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    // The program's side of the engine: it registers scene builders, loads scenes, drives frames and feeds input.
    public static class Host
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal class Invocation { public MonoBehaviour owner; public string method; public double at; public int frame; }
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static Dictionary<long, KeyValuePair<Collider, Collider>> overlaps = new Dictionary<long, KeyValuePair<Collider, Collider>>();
        static GameObject hover, pressed;
        static bool holdAwake, lastButton0;
        static string pendingLoad;
        internal static Vector3 mouse;
        internal static readonly bool[] buttons = new bool[3];
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        internal static float scroll;
        static float scrollPending;

        public static float FrameTime = 0.02f;
        public static bool QuitRequested;
        public static readonly List<string> Errors = new List<string>();
        public static List<GameObject> Objects => scene.Where(Object.Alive).ToList();

        public static void RegisterScene(string name, Action build) => builders[name] = build;
        // An asset GameObject (a prefab): not in the scene, never updated or found, no Awake; a parent makes it a child asset.
        public static GameObject Prefab(string name, Transform parent = null)
        {
            var go = new GameObject(name, true);
            if (parent != null) go.tr.SetParent(parent, false);
            return go;
        }
        public static void SetMousePosition(Vector3 screenPosition) => mouse = screenPosition;
        public static void SetMouseButton(int button, bool down) => buttons[button] = down;
        public static void KeyUp(KeyCode key) => keysPending.Add(key);
        public static void Scroll(float amount) => scrollPending += amount;
        // A persistent (serialized) listener, as the Unity editor wires it: Instantiate remaps its target into the clone;
        // an argument, when given, is passed instead of the event's own.
        public static void AddPersistentListener(UnityEventBase evt, Object target, string methodName, object argument = null) =>
            evt.persistent.Add(new PersistentCall { target = target, method = methodName, argument = argument });

        internal static void RequestLoad(string name)
        {
            if (builders.ContainsKey(name)) pendingLoad = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        }

        public static void LoadScene(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingLoad = null;
            for (int guard = 0; guard < 10 && scene.Count > 0; guard++)
            {
                // Every scene object is destroyed on load, and pending coroutines, invokes and
                // destroys are dropped, whereas Unity keeps objects marked DontDestroyOnLoad.
                foreach (var root in scene.Where(g => Object.Alive(g) && g.tr.parent == null).ToArray()) DestroyNow(root);
                scene.RemoveAll(g => !Object.Alive(g));
            }
            scene.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); overlaps.Clear(); hover = pressed = null;
            Application.loadedLevelName = name; Time.tl = 0;
            holdAwake = true;
            try { build(); } finally { holdAwake = false; }
            foreach (var go in scene.ToArray())
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && Object.Alive(mb) && go.activeInHierarchy) Awake(mb);
        }

        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                if (pendingLoad != null) LoadScene(pendingLoad);
                // Each frame lasts exactly FrameTime, whatever real time passes, whereas Unity
                // measures deltaTime from the real frame.
                Time.frameCount++; Time.deltaTime = Time.fixedDeltaTime = Time.smoothDeltaTime = FrameTime;
                Time.t += FrameTime; Time.tl += FrameTime;
                keysUp = keysPending; keysPending = new HashSet<KeyCode>(); scroll = scrollPending; scrollPending = 0;

                foreach (var mb in Behaviours())
                    if (Object.Alive(mb) && mb.awoken && !mb.started && mb.enabled && mb.go.activeInHierarchy) { mb.started = true; Msg.Call(mb, "Start"); }
                // FixedUpdate runs exactly once per Step. Unity runs it as many times as fixed
                // steps fit into the elapsed time, which may be zero or several.
                Run("FixedUpdate");
                Physics();
                Mouse();
                Run("Update");
                foreach (var inv in invokes.ToArray())
                {
                    if (!invokes.Contains(inv)) continue;
                    if (!Object.Alive(inv.owner) || !inv.owner.go.activeInHierarchy) invokes.Remove(inv);
                    else if (Time.frameCount > inv.frame && Time.t >= inv.at - 1e-5)
                    {
                        invokes.Remove(inv);
                        if (!Msg.Call(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    }
                }
                RunCoroutines(false);
                foreach (var go in scene.ToArray())
                    if (Object.Alive(go) && go.activeInHierarchy)
                        foreach (var c in go.comps.ToArray())
                        {
                            if (c is Animation a && a.enabled) a.Tick(FrameTime);
                            else if (c is Animator n && n.enabled) n.Tick(FrameTime);
                        }
                Run("LateUpdate");
                Run("OnGUI");
                RunCoroutines(true);
                ProcessDestroys();
                keysUp.Clear(); scroll = 0; lastButton0 = buttons[0];
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var r = new List<MonoBehaviour>();
            foreach (var go in scene.ToArray())
                if (Object.Alive(go) && go.activeInHierarchy)
                    foreach (var c in go.comps) if (c is MonoBehaviour mb) r.Add(mb);
            return r;
        }
        static void Run(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && Object.Alive(mb) && mb.enabled && mb.go.activeInHierarchy) Msg.Call(mb, message);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (holdAwake || mb.awoken) return;
            mb.awoken = true; Msg.Call(mb, "Awake");
        }
        internal static void AwakeTree(GameObject go)
        {
            if (holdAwake || go.isAsset || !go.activeInHierarchy) return;
            foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour mb && Object.Alive(mb) && go.activeInHierarchy) Awake(mb);
            foreach (var ch in go.tr.children.ToArray()) AwakeTree(ch.go);
        }
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive) AwakeTree(go);
            if (wasActive && !now) foreach (var c in coroutines) if (Object.Alive(c.owner) && !c.owner.go.activeInHierarchy) c.done = true;
        }
        internal static void SetAsset(GameObject go, bool asset)
        {
            go.isAsset = asset;
            if (asset) scene.Remove(go); else if (!scene.Contains(go)) scene.Add(go);
            foreach (var ch in go.tr.children) SetAsset(ch.go, asset);
            if (!asset && go.tr.parent != null && !go.tr.parent.go.isAsset) AwakeTree(go);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            var g = (obj as GameObject) ?? (obj as Component)?.go;
            if (g != null && g.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            destroys.Add(new KeyValuePair<Object, double>(obj, t > 0 ? Time.t + t : double.NegativeInfinity));
        }
        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroys.Where(d => d.Value <= Time.t + 1e-5).ToList();
                if (due.Count == 0) break;
                destroys.RemoveAll(d => d.Value <= Time.t + 1e-5);
                foreach (var d in due) DestroyNow(d.Key);
            }
            scene.RemoveAll(g => !Object.Alive(g));
        }
        static void Subtree(GameObject go, List<GameObject> into) { into.Add(go); foreach (var ch in go.tr.children) Subtree(ch.go, into); }
        static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g)
            {
                var all = new List<GameObject>(); Subtree(g, all);
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && Object.Alive(mb)) Msg.Call(mb, "OnDestroy");
                foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
                g.tr._parent?.children.Remove(g.tr);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour mb && mb.awoken) Msg.Call(mb, "OnDestroy");
                c.go.comps.Remove(c); c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"); return null; }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co); Advance(co); return co;
        }
        static void Advance(Coroutine co)
        {
            try { if (!co.routine.MoveNext()) { co.done = true; return; } }
            catch (Exception e) { Debug.LogException(e); co.done = true; return; }
            object cur = co.routine.Current; co.frame = Time.frameCount; co.kind = 0;
            // Only WaitForSeconds and WaitForEndOfFrame are recognised. Any other yielded value,
            // such as a nested coroutine, resumes on the next frame, where Unity would wait for
            // that coroutine to finish.
            if (cur is WaitForSeconds w) { co.kind = 1; co.at = Time.t + w.seconds; }
            else if (cur is WaitForEndOfFrame) co.kind = 2;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner) || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                bool due = endOfFrame ? co.kind == 2
                    : co.kind == 0 ? Time.frameCount > co.frame : co.kind == 1 && Time.frameCount > co.frame && Time.t >= co.at - 1e-5;
                if (due) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static List<Collider> Colliders()
        {
            var r = new List<Collider>();
            foreach (var go in scene.ToArray())
                if (Object.Alive(go) && go.activeInHierarchy)
                    foreach (var c in go.comps) if (c is Collider col && col.enabled) r.Add(col);
            return r;
        }
        static void Physics()
        {
            var cols = Colliders(); int n = cols.Count;
            var b = new Bounds[n]; var rb = new Rigidbody[n];
            for (int i = 0; i < n; i++) { b[i] = cols[i].bounds; rb[i] = cols[i].attachedRigidbody; }
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < n; i++)
            {
                if (rb[i] == null) continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || (rb[j] != null && j < i) || ReferenceEquals(rb[i], rb[j])) continue;
                    // Overlap is tested on axis-aligned bounds, not on the colliders' shapes as in
                    // Unity. Pairs without a trigger are skipped, so this pass sends no collision
                    // messages.
                    if (!(cols[i].isTrigger || cols[j].isTrigger) || !b[i].Intersects(b[j])) continue;
                    Collider x = cols[i].id < cols[j].id ? cols[i] : cols[j], y = ReferenceEquals(x, cols[i]) ? cols[j] : cols[i];
                    now[((long)x.id << 32) | (uint)y.id] = new KeyValuePair<Collider, Collider>(x, y);
                }
            }
            var old = overlaps; overlaps = now;
            foreach (var p in now) if (!old.ContainsKey(p.Key)) { Trigger(p.Value.Key, p.Value.Value, "OnTriggerEnter"); Trigger(p.Value.Value, p.Value.Key, "OnTriggerEnter"); }
            var live = new HashSet<Collider>(cols); // a collider switched off or deactivated leaves without OnTriggerExit, as in Unity
            foreach (var p in old)
                if (!now.ContainsKey(p.Key) && live.Contains(p.Value.Key) && live.Contains(p.Value.Value))
                { Trigger(p.Value.Key, p.Value.Value, "OnTriggerExit"); Trigger(p.Value.Value, p.Value.Key, "OnTriggerExit"); }
        }
        static void Trigger(Collider self, Collider other, string message)
        {
            SendAll(self.go, message, other, true);
            var r = self.attachedRigidbody;
            if (r != null && r.go != self.go) SendAll(r.go, message, other, true);
        }
        static void Mouse()
        {
            var cam = Camera.main; GameObject hit = null;
            if (cam != null)
            {
                var ray = cam.ScreenPointToRay(mouse); float best = float.MaxValue, d;
                // Mouse picking also uses bounds, taking the nearest hit along the ray; Unity
                // casts against the real collider shapes.
                foreach (var c in Colliders()) if (c.bounds.IntersectRay(ray, out d) && d < best) { best = d; hit = c.go; }
            }
            if (!ReferenceEquals(hit, hover))
            {
                if (Object.Alive(hover)) SendAll(hover, "OnMouseExit");
                hover = hit; if (hit != null) SendAll(hit, "OnMouseEnter");
            }
            if (buttons[0] && !lastButton0 && hover != null) { pressed = hover; SendAll(pressed, "OnMouseDown"); }
            if (!buttons[0] && lastButton0 && pressed != null)
            {
                var p = pressed; pressed = null;
                if (Object.Alive(p)) { SendAll(p, "OnMouseUp"); if (ReferenceEquals(p, hover)) SendAll(p, "OnMouseUpAsButton"); }
            }
        }
        internal static void SendAll(GameObject go, string message, object arg = null, bool hasArg = false)
        {
            foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && Object.Alive(mb)) Msg.Call(mb, message, arg, hasArg);
        }

        static bool logging;
        internal static void Log(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                Errors.Add(condition);
                Console.Error.WriteLine(type + ": " + condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
            }
            var cb = Application.logCallback;
            if (cb == null || logging) return;
            logging = true;
            try { cb(condition, stackTrace, type); } catch (Exception e) { Console.Error.WriteLine("Log callback failed: " + e); } finally { logging = false; }
        }
    }

    // Unity's message dispatch: a method found by name on the most-derived type or its bases, any visibility.
    static class Msg
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            lock (cache)
            {
                MethodInfo m;
                if (cache.TryGetValue(key, out m)) return m;
                for (var t = type; m == null && t != null && t.Assembly != typeof(Msg).Assembly; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc);
                return cache[key] = m;
            }
        }
        internal static bool Call(MonoBehaviour target, string name, object arg = null, bool hasArg = false)
        {
            var m = hasArg ? Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0) : Find(target.GetType(), name, 0);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public static class Time
    {
        internal static double t, tl;
        public static float timeSinceLevelLoad => (float)tl;
        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Scripts can't set fixedDeltaTime here, unlike Unity.
        /// </summary>
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float smoothDeltaTime { get; internal set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mouse;
        public static bool GetMouseButton(int button) => Host.buttons[button];
        public static bool GetKeyUp(KeyCode key) => Host.keysUp.Contains(key);
        /// <summary>
        /// Only the scroll wheel axis is fed, and any other axis name gives 0, where Unity reads
        /// the axes set up for the project.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? Host.scroll : 0f;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) => Host.RequestLoad(name);
        /// <summary>
        /// Quit only sets QuitRequested for the host to act on, whereas Unity's closes the player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
        /// <summary>
        /// isPlaying is always true and isWebPlayer always false; in Unity isPlaying is false in
        /// the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isWebPlayer => false;
        public static string absoluteURL => "";
    }

    public static class Debug
    {
        static string Trace() => new System.Diagnostics.StackTrace(2, true).ToString();
        public static void Log(object message) => Host.Log(message?.ToString() ?? "Null", "", LogType.Log);
        public static void LogWarning(object message) => Host.Log(message?.ToString() ?? "Null", "", LogType.Warning);
        public static void LogError(object message) => Host.Log(message?.ToString() ?? "Null", Trace(), LogType.Error);
        public static void LogException(Exception e) => Host.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
        /// <summary>
        /// Draws nothing, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public struct Resolution { public int width, height, refreshRate; public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz"; }

    public static class Screen
    {
        /// <summary>
        /// The screen starts at 1920 by 1080, and resolutions is a fixed list of seven sizes at 60
        /// Hz, not the display's own modes.
        /// </summary>
        static readonly int[,] sizes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions =>
            Enumerable.Range(0, sizes.GetLength(0)).Select(i => new Resolution { width = sizes[i, 0], height = sizes[i, 1], refreshRate = 60 }).ToArray();
        /// <summary>
        /// The new size applies at once, whereas in Unity the switch takes effect after the current
        /// frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        /// <summary>
        /// Ignores applyExpensiveChanges and clamps the level to 0..5, whereas Unity's levels are
        /// those set up for the project.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, 5);
    }
}
