// Stand-in for Unity's UnityEngine (not Unity): camera, renderers, materials, textures, lights, physics, audio, animation, gizmos and GUI (state only, nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f;
        /// <summary>
        /// In this stub aspect is always the screen's width over height and cannot be set, whereas
        /// Unity allows setting it and bases it on the camera's pixel rect.
        /// </summary>
        public float aspect => Screen.width / (float)Screen.height;
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Host.scene)
                    if (Alive(go) && go.activeInHierarchy)
                        foreach (var c in go.comps)
                            if (c is Camera cam && cam.enabled) { if (go.tag == "MainCamera") return cam; if (first == null) first = cam; }
                // With no enabled camera tagged MainCamera, this stub returns the first enabled
                // camera found, where Unity returns null.
                return first;
            }
        }
        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        // The camera looks along its +z; screen origin is bottom-left, in pixels.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float t = TanHalf;
            var local = new Vector3((p.x / Screen.width * 2f - 1f) * t * aspect, (p.y / Screen.height * 2f - 1f) * t, 1f);
            var rot = transform.rotation;
            return new Ray(transform.position + rot * (local * nearClipPlane), rot * local);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var v = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float t = TanHalf, z = Mathf.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
            return new Vector3((v.x / (z * t * aspect) + 1f) * 0.5f * Screen.width, (v.y / (z * t) + 1f) * 0.5f * Screen.height, v.z);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [NonSerialized] bool instanced;
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; instanced = false; } }
        public Material material
        {
            get
            {
                if (!instanced) { var m = m_Material ?? new Material("Default-Material"); m_Material = new Material(m) { name = m.name + " (Instance)" }; instanced = true; }
                return m_Material;
            }
            set { m_Material = value; instanced = true; }
        }
        /// <summary>
        /// Renderer bounds are the localBounds box carried through the transform, not bounds taken
        /// from any mesh or sprite.
        /// </summary>
        public Bounds bounds => Collider.BoxBounds(transform, localBounds);
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }
    public class Texture : Object { public int width, height; }
    public sealed class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public sealed class MovieTexture : Texture
    {
        public bool loop, isPlaying;
        public void Play() => isPlaying = true;
    }
    public sealed class Sprite : Object { }

    public sealed class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float range = 10f, spotAngle = 30f, intensity = 1f;
        public LightShadows shadows;
        public Color color = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public sealed class Terrain : Behaviour
    {
        /// <summary>
        /// In this stub activeTerrain is always null, even when a Terrain is in the scene, and
        /// SampleHeight always gives 0.
        /// </summary>
        public static Terrain activeTerrain => null;
        public float SampleHeight(Vector3 worldPosition) => 0f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawTexture(Rect position, Texture image) { }
    }
    /// <summary>
    /// The body is empty, so GUI.matrix is left unchanged, whereas Unity multiplies a rotation
    /// about the pivot into GUI.matrix.
    /// </summary>
    public static class GUIUtility { public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { } }

    // Physics, plainly: a collider is a box through its transform; the frame loop sends the trigger messages.
    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
        public Bounds bounds => BoxBounds(transform, LocalBox);
        public Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.parent) { var r = t.go.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
        internal static Bounds BoxBounds(Transform t, Bounds local)
        {
            Vector3 mn = local.min, mx = local.max; Bounds b = new Bounds(t.TransformPoint(mn), Vector3.zero);
            for (int i = 1; i < 8; i++) b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? mx.x : mn.x, (i & 2) != 0 ? mx.y : mn.y, (i & 4) != 0 ? mx.z : mn.z)));
            return b;
        }
    }
    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }
    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        [NonSerialized] public List<Vector3> forces = new List<Vector3>();
        /// <summary>
        /// Forces are only recorded in the list and no body moves, unlike Unity's Rigidbody.
        /// </summary>
        public void AddForce(Vector3 force) => forces.Add(force);
    }

    public sealed class AudioClip : Object { public float length; }
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, ignoreListenerVolume;
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();
        public void Play() { if (enabled && go.activeInHierarchy && clip != null) played.Add(clip); }
        /// <summary>
        /// Stop does nothing in this stub, whereas Unity stops the playing clip.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (enabled && go.activeInHierarchy && clip != null) played.Add(clip); }
    }
    public static class AudioListener { public static float volume { get; set; } = 1f; }

    public sealed class AnimationEvent
    {
        public float time; public string functionName;
    }
    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        [SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public AnimationEvent[] events => m_Events.ToArray();
        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
    }
    public sealed class AnimationState
    {
        internal float last = -1f; internal WrapMode mode;
        public string name; public AnimationClip clip;
        public float speed = 1f, time;
        public bool enabled;
        public WrapMode wrapMode { get { return mode != WrapMode.Default ? mode : clip.wrapMode; } set { mode = value; } }
        public float length => clip.length;
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
        internal void Begin() { enabled = true; last = time - 1e-6f; }
        internal void Halt() { enabled = false; time = 0; last = -1f; }
        // Advances by dt, sending the clip events passed to the object's behaviours.
        internal void Tick(float dt, GameObject target)
        {
            time += dt * speed;
            var mode = wrapMode;
            // PingPong wraps exactly like Loop here, restarting from 0 rather than playing
            // backward as Unity does.
            if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && length > 0)
            {
                for (int guard = 0; time >= length - 1e-5f && guard < 1000; guard++) { Events(length, target); time = Mathf.Max(0, time - length); last = -1e-6f; }
                Events(time, target);
            }
            else if (time >= length - 1e-5f)
            {
                Events(length, target);
                if (mode == WrapMode.ClampForever) time = length; else Halt();
            }
            else Events(time, target);
        }
        void Events(float upTo, GameObject target)
        {
            foreach (var e in clip.events) if (e.time > last && e.time <= upTo + 1e-5f) Fire(e, target);
            last = upTo + 1e-5f;
        }
        static void Fire(AnimationEvent e, GameObject target)
        {
            foreach (var c in target.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.awoken || !Object.Alive(mb)) continue;
                var m = Msg.Find(mb.GetType(), e.functionName, 1);
                Msg.Call(mb, e.functionName, e, m != null && m.GetParameters()[0].ParameterType == typeof(AnimationEvent));
            }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] List<string> m_Names = new List<string>();
        [NonSerialized] List<AnimationState> states;
        public WrapMode wrapMode;
        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }

        List<AnimationState> States
        {
            get
            {
                if (states == null) states = new List<AnimationState>();
                for (int i = states.Count; i < m_Clips.Count; i++) states.Add(new AnimationState { name = m_Names[i], clip = m_Clips[i], mode = wrapMode });
                return states;
            }
        }
        public void AddClip(AnimationClip clip, string newName)
        {
            int i = m_Names.IndexOf(newName);
            if (i >= 0) { m_Clips[i] = clip; States[i].clip = clip; return; }
            m_Clips.Add(clip); m_Names.Add(newName);
            if (m_Clip == null) m_Clip = clip;
        }
        public AnimationState this[string name] => States.FirstOrDefault(s => s.name == name);
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public bool isPlaying => States.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;
        public bool Play()
        {
            if (m_Clip == null) return false;
            var s = States.FirstOrDefault(x => x.clip == m_Clip && x.name == m_Clip.name) ?? States.FirstOrDefault(x => x.clip == m_Clip);
            if (s == null) { AddClip(m_Clip, m_Clip.name); s = this[m_Clip.name]; }
            return Play(s.name);
        }
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        /// <summary>
        /// The mode argument is ignored and every other state is halted, which matches Unity only
        /// while all states share one layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            var s = this[animation];
            if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (var o in States) if (o != s) o.Halt();
            if (!s.enabled) s.Begin();
            return true;
        }
        public void Stop() { foreach (var s in States) s.Halt(); }
        public void Rewind(string name) { var s = this[name]; if (s != null) { s.time = 0; s.last = -1e-6f; } }
        public IEnumerator GetEnumerator() => States.ToArray().GetEnumerator();
        internal void Tick(float dt) { foreach (var s in States.ToArray()) if (s.enabled) s.Tick(dt, go); }
    }

    // Animator: plays, by state name, the clip of that name from the clips the host gives it.
    public sealed class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] AnimationState current;
        public void Play(string stateName)
        {
            var c = clips.FirstOrDefault(x => x != null && x.name == stateName);
            if (c == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            current = new AnimationState { name = stateName, clip = c };
            current.Begin();
        }
        internal void Tick(float dt) { if (current != null && current.enabled) current.Tick(dt, go); }
    }
}
