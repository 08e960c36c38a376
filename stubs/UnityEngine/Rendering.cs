// Stand-in for the Unity engine: cameras, sprites, renderers and animation; they record what they are
// given (written from the project's callers; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank placeholder with a size in world units, centred on its pivot.
    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor and comes from Sprite.Create or from assets.
        /// Here it is built directly, with no texture.
        /// </summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        }

        public Bounds bounds { get; private set; }
    }

    public class Material : Object
    {
        public Material() { name = "Default-Material"; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material mat;

        public int sortingOrder { get; set; }

        public Material material
        {
            get { return mat ?? (mat = new Material()); }
            set { mat = value; }
        }


        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal static Bounds Box(Transform t, Vector2 center, Vector2 size)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue), hi = new Vector3(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = t.TransformPoint(new Vector3(center.x + size.x * ((i & 1) - 0.5f), center.y + size.y * ((i >> 1) - 0.5f)));
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y));
            }
            float z = t.position.z;
            return new Bounds(new Vector3((lo.x + hi.x) / 2, (lo.y + hi.y) / 2, z), new Vector3(hi.x - lo.x, hi.y - lo.y, 0));
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                return Box(transform, b.center, b.size);
            }
        }
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> points = new List<Vector3> { Vector3.zero, Vector3.forward };


        public int positionCount
        {
            get { return points.Count; }
            set
            {
                while (points.Count < value) points.Add(Vector3.zero);
                if (points.Count > value) points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    // Orthographic only.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0);

        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera)))
                    if (((Camera)o).enabled && ((Camera)o).tag == "MainCamera") return (Camera)o;
                return null;
            }
        }

        // Screen pixels to world units: the view is 2 * orthographicSize high, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float unit = 2 * orthographicSize / Screen.height;
            return new Vector3(c.x + (s.x - Screen.width / 2f) * unit, c.y + (s.y - Screen.height / 2f) * unit, c.z + s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float unit = 2 * orthographicSize / Screen.height;
            return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
        }
    }

    public class RuntimeAnimatorController : Object { }

    // Records what it is given.
    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly List<string> triggers = new List<string>();

        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// Only records the trigger name; no state machine runs. In Unity a trigger drives
        /// transitions in the controller.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }

    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; set; }

        public void AddEvent(AnimationEvent e)
        {
            events.Add(e);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    // Plays a clip once; the events it passes are sent to the object's components.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        [NonSerialized] AnimationClip playing;
        [NonSerialized] float at;
        [NonSerialized] int next;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        public void AddClip(AnimationClip c, string newName) { clips[newName] = c; }
        public AnimationClip GetClip(string name) { AnimationClip c; return clips.TryGetValue(name, out c) ? c : null; }

        public bool Play(string name) { AnimationClip c = GetClip(name); return c != null && Start(c); }

        bool Start(AnimationClip c)
        {
            playing = c;
            at = 0;
            next = 0;
            return true;
        }

        internal override void Enabled()
        {
            if (playAutomatically && clip != null) Start(clip);
        }

        internal void Tick(float dt)
        {
            if (playing == null) return;
            AnimationClip c = playing;
            at += dt;
            while (playing == c && next < c.events.Count && c.events[next].time <= at + 1e-5f)
            {
                AnimationEvent e = c.events[next++];
                if (e.functionName != null) gameObject.SendMessage(e.functionName, null);
            }
            if (playing == c && at >= c.length) playing = null;
        }
    }

    // Alive for duration seconds after it is enabled or played.
    public class ParticleSystem : Component
    {
        [NonSerialized] double startTime;

        public float duration { get; set; } = 1;

        internal override void Enabled() { Play(); }

        public void Play()
        {
            startTime = Engine.time;
        }

        public bool IsAlive(bool withChildren = true)
        {
            // Alive only until duration runs out after Play. Unity also counts particles that are
            // still living after emission stops.
            if (enabledSent && Engine.time < startTime + duration - 1e-6) return true;
            if (withChildren)
                foreach (Transform child in transform)
                    foreach (ParticleSystem p in child.GetComponentsInChildren<ParticleSystem>())
                        if (p.IsAlive(false)) return true;
            return false;
        }
    }
}
