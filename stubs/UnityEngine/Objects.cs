// Stand-in for the Unity engine: objects, game objects, components and behaviours (written from the project's callers; nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        string objName;
        internal bool destroyed;
        readonly int id = ++nextId;

        public virtual string name { get { return objName; } set { objName = value; } }

        public int GetInstanceID() { return id; }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return !Alive(b);
            if ((object)b == null) return !Alive(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !Alive(this); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Copy(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Copy(original, true, position, rotation);
        }

        // Removed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (Alive(obj)) Engine.DestroyLater(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The mark goes on the root of the target's hierarchy, whereas Unity acts only on a
            // root object or a component on one and warns otherwise.
            if (Alive(go)) go.transform.root.gameObject.sceneHandle = -1;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindAll(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal int sceneHandle;
        Transform trans;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneHandle = SceneManagement.SceneManager.activeHandle;
            // Only the first listed type derived from Transform is used, and it becomes the
            // object's transform. Every other listed type is ignored, unlike Unity, which adds
            // each listed component.
            Type tt = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            trans = (Transform)Activator.CreateInstance(tt, true);
            trans.Attach(this);
            this.components.Add(trans);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return trans; } }
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when the tag is set to one not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }

        // In a loaded scene: not a prefab, not destroyed.
        internal bool Live { get { return !destroyed && !trans.root.gameObject.prefab; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent is added, whereas Unity also adds
            // the second and third types it can name.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            c.Added();
            Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, inactive, list);
        }


        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, methodName, value);
        }

        // The first active object of that name.
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(go => go.Live && go.activeInHierarchy && go.name == name);
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, enabledSent, started;

        internal void Attach(GameObject go) { owner = go; }

        // Called once the component is on its object (before any message).
        internal virtual void Added() { }

        // Engine-side reactions to being enabled and disabled (active object and enabled).
        internal virtual void Enabled() { }
        internal virtual void Disabled() { }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        /// <summary>
        /// This is read-only here, whereas Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return owner.tag; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                Engine.Wake(this);
            }
        }

        public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy && !destroyed; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator e = Engine.Send(this, methodName, null) as IEnumerator;
            return e == null ? null : Engine.StartRoutine(this, e);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.Send(so, "Awake", null);
            Engine.Send(so, "OnEnable", null);
            return so;
        }
    }

    // Coroutines and what they wait for.
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;

    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Finish()
        {
            progress = 1;
            isDone = true;
        }
    }
}
