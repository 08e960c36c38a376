// Stand-in for the Unity engine: the host's side (scenes, frames, input) and the engine core that sends
// the messages, runs coroutines, copies prefabs and destroys objects (written from the project's callers; nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 1f / 30f;
        public static readonly List<string> Log = new List<string>();

        public static void Print(string line)
        {
            Console.WriteLine(line);
            Log.Add(line);
        }

        public static void RegisterScene(string name, int buildIndex, Action build) { SceneManager.Register(name, buildIndex, build); }

        // Runs the BeforeSceneLoad [RuntimeInitializeOnLoadMethod] methods, loads build index 0, then runs the AfterSceneLoad ones.
        public static void Start()
        {
            List<MethodInfo> after = new List<MethodInfo>();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                string an = asm.GetName().Name;
                if (asm.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit") || an == "netstandard" || an == "mscorlib") continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (a == null || m.GetParameters().Length > 0) continue;
                        if (a.loadType == RuntimeInitializeLoadType.AfterSceneLoad) after.Add(m); else Engine.Call(m, null, null);
                    }
            }
            SceneManager.LoadScene(0);
            foreach (MethodInfo m in after) Engine.Call(m, null, null);
        }

        public static void Frame() { Engine.Frame(); }

        public static void Wait(float seconds)
        {
            double end = Engine.time + seconds - 1e-6;
            while (Engine.time < end) Engine.Frame();
        }

        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) Engine.DestroyNow(go);
            Engine.objects.Clear();
            Engine.routines.Clear();
            Engine.later.Clear();
            Engine.time = 0;
            Engine.frameCount = 0;
            Time.timeScale = 1;
            Input.Clear();
            Log.Clear();
            PlayerPrefs.ClearCache();
            SceneManager.Clear();
            Physics2D.contacts.Clear();
            Resources.cache.Clear();
            AudioListener.pause = false;
            Random.Seed();
        }

        // Takes go and its children out of the scene: no messages, not found, not updated. A prefab made
        // while a scene is built goes with that scene; one made outside stays.
        public static void MakePrefab(GameObject go)
        {
            go.transform.SetParent(null, true);
            go.prefab = true;
            if (Engine.hold == 0) go.sceneHandle = -1;
        }

        public static void SetMouse(Vector2 screen, bool pressed)
        {
            Input.mousePosition = screen;
            Input.hostPressed = pressed;
        }

        public static void PressKey(KeyCode key) { Input.hostKeys.Add(key); }

        // A UI click: every IPointerClickHandler of the active object.
        public static void Click(GameObject go)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                IPointerClickHandler h = c as IPointerClickHandler;
                if (h == null || c.destroyed || (c is Behaviour && !((Behaviour)c).isActiveAndEnabled)) continue;
                try { h.OnPointerClick(new PointerEventData { position = Input.mousePosition }); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // The saved PlayerPrefs, "key = value" lines in key order.
        public static List<string> Prefs() { return PlayerPrefs.Lines(); }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> later = new List<Object>();
        internal static double time;
        internal static int frameCount;
        internal static int hold;        // > 0 while a scene is built or a copy is made: no messages
        static bool inFrame;
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // One frame: input, async loads, Start, Update, LateUpdate, physics, coroutines, animations, destroys, time.
        internal static void Frame()
        {
            inFrame = true;
            try
            {
                Input.BeginFrame();
                SceneManager.Advance();
                foreach (MonoBehaviour m in Behaviours())
                    if (!m.started && m.enabledSent && !m.destroyed)
                    {
                        m.started = true;
                        IEnumerator e = Send(m, "Start", null) as IEnumerator;
                        if (e != null && !m.destroyed) StartRoutine(m, e);
                    }
                foreach (MonoBehaviour m in Behaviours())
                    if (m.started && m.enabledSent && !m.destroyed) Send(m, "Update", null);
                foreach (MonoBehaviour m in Behaviours())
                    if (m.started && m.enabledSent && !m.destroyed) Send(m, "LateUpdate", null);
                Physics2D.Step();
                // Coroutines resume here, after LateUpdate and physics. Unity resumes yield-null
                // and WaitForSeconds coroutines after Update and before LateUpdate, and steps
                // physics before Update.
                foreach (Coroutine c in routines.ToArray())
                    if (!c.done && Ready(c)) Step(c);
                routines.RemoveAll(c => c.done);
                foreach (GameObject go in objects.ToArray())
                    if (go.Live)
                        foreach (Component c in go.components.ToArray())
                            if (c is Animation && c.enabledSent && !c.destroyed) ((Animation)c).Tick(Time.deltaTime);
                foreach (Object o in later.ToArray())
                {
                    later.Remove(o);
                    if (Object.Alive(o)) DestroyNow(o);
                }
            }
            finally
            {
                inFrame = false;
                time += Time.deltaTime;
                frameCount++;
            }
        }

        // The behaviours of live active objects, in creation order, components in the order added.
        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.Live && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        internal static void Wake(GameObject go)
        {
            if (hold > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        // Sends Awake (first time the object is active), then OnEnable or OnDisable as the state changed.
        internal static void Wake(Component c)
        {
            if (hold > 0 || c.destroyed || !c.gameObject.Live) return;
            bool act = c.gameObject.activeInHierarchy;
            if (act && !c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake", null);
                if (c.destroyed) return;
                act = c.gameObject.activeInHierarchy;
            }
            bool on = act && c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabled);
            if (on && !c.enabledSent)
            {
                c.enabledSent = true;
                c.Enabled();
                if (c is MonoBehaviour) Send(c, "OnEnable", null);
            }
            else if (!on && c.enabledSent)
            {
                c.enabledSent = false;
                c.Disabled();
                if (c is MonoBehaviour) Send(c, "OnDisable", null);
            }
            if (!act) StopRoutines(c);
        }

        static void StopRoutines(Object owner)
        {
            foreach (Coroutine r in routines) if (r.owner == owner) r.done = true;
        }

        // Calls the message by name, the most derived declaration first, private too; logs what it throws.
        internal static object Send(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null) ?? Find(target.GetType(), name, arg == null);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            return Call(m, target, args);
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0) && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(e);
            routines.Add(c);
            Step(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return false;
            }
            if (frameCount <= c.frame) return false;
            if (c.wait is WaitForSeconds) return time >= c.until - 1e-6;
            if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
            return true;
        }

        // Runs the routine to its next yield.
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    break;
                }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    c.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                c.wait = top.Current;
                c.frame = inFrame ? frameCount : frameCount - 1;
                if (c.wait is WaitForSeconds) c.until = time + ((WaitForSeconds)c.wait).seconds;
                break;
            }
        }

        internal static void DestroyLater(Object obj)
        {
            later.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Tree(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray()) Quiet(c);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray()) Kill(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (!(comp is Transform))
            {
                Quiet(comp);
                Kill(comp);
                comp.gameObject.components.Remove(comp);
            }
        }

        static void Tree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform.children) Tree(t.gameObject, list);
        }

        static void Quiet(Component c)
        {
            if (!c.enabledSent || c.destroyed) return;
            c.enabledSent = false;
            c.Disabled();
            if (c is MonoBehaviour) Send(c, "OnDisable", null);
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy", null);
            c.destroyed = true;
            StopRoutines(c);
        }

        // Live active objects' GameObjects or components of the type, in creation order.
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.Live || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        internal static Transform RootOf(Object o)
        {
            if (o is GameObject) return ((GameObject)o).transform;
            return o is Component ? ((Component)o).transform : null;
        }

        // Instantiate: new objects of each component type, serialized fields copied, references into the copy remapped.
        internal static T Copy<T>(T original, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Transform src = RootOf(original);
            hold++;
            GameObject root;
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                root = Clone(src.gameObject, map, pairs);
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
                root.name = src.name + "(Clone)";
                if (place)
                {
                    root.transform.position = position;
                    root.transform.rotation = rotation;
                }
            }
            finally { hold--; }
            Wake(root);
            return (T)map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.transform.GetType());
            go.tag = src.tag;
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                go.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.transform.children)
                Clone(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        // Copies the fields Unity would serialize (every field of the engine's own types).
        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth, engine));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays of arrays and lists of lists count as serializable here, so a copy receives
            // them; Unity does not serialize such nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && t != typeof(object) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool engine)
        {
            // A null field stays null in the copy. Unity gives a field of a [Serializable] class
            // type a new default instance instead.
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (v is Array)
            {
                Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, depth, engine), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList b = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) b.Add(CopyValue(e, map, depth, engine));
                return b;
            }
            if (depth < 10 && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType)
            {
                object b = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, b, map, depth + 1);
                return b;
            }
            return v;
        }
    }
}
