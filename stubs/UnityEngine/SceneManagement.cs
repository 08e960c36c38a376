// Stand-in for the Unity engine: scenes, built in code by the host's builders (written from the project's callers; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;

        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        static readonly List<KeyValuePair<AsyncOperation, string>> loading = new List<KeyValuePair<AsyncOperation, string>>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int handles;
        internal static int activeHandle;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static void Register(string name, int buildIndex, Action build)
        {
            scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
        }

        internal static void Clear()
        {
            loading.Clear();
            active = new Scene { name = "", buildIndex = -1 };
            activeHandle = 0;
        }

        static string NameOf(int buildIndex)
        {
            foreach (var s in scenes) if (s.Value.Key == buildIndex) return s.Key;
            return null;
        }

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// Loads at once, inside this call. Unity's LoadScene finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Load(NameOf(sceneBuildIndex) ?? "#" + sceneBuildIndex, LoadSceneMode.Single); }

        // Progress 0.3, 0.6, 0.9 over the next frames, then the load (once allowSceneActivation) and isDone.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            AsyncOperation op = new AsyncOperation();
            loading.Add(new KeyValuePair<AsyncOperation, string>(op, (mode == LoadSceneMode.Additive ? "+" : "") + sceneName));
            return op;
        }

        internal static void Advance()
        {
            foreach (var p in loading.ToArray())
            {
                AsyncOperation op = p.Key;
                if (op.progress < 0.9f - 1e-4f)
                {
                    // A scene that is not registered still reaches Load from here, which logs the
                    // error again and loads nothing.
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    continue;
                }
                if (!op.allowSceneActivation) continue;
                loading.Remove(p);
                bool additive = p.Value.StartsWith("+");
                Load(additive ? p.Value.Substring(1) : p.Value, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
                op.Finish();
            }
        }

        static bool Known(string name)
        {
            if (name != null && scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        // Unloads the old scene's objects (not DontDestroyOnLoad ones), builds the new one without messages,
        // then Awake/OnEnable, activeSceneChanged, sceneLoaded and "[scene] NAME".
        static void Load(string name, LoadSceneMode mode)
        {
            if (!Known(name)) return;
            Scene old = active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.destroyed && go.transform.parent == null && go.sceneHandle != -1) Engine.DestroyNow(go);
            }
            Scene next = new Scene { name = name, buildIndex = scenes[name].Key, handle = ++handles };
            int keep = activeHandle;
            activeHandle = next.handle;
            if (mode == LoadSceneMode.Single) active = next;
            Engine.hold++;
            try { scenes[name].Value(); }
            finally { Engine.hold--; }
            if (mode == LoadSceneMode.Additive) activeHandle = keep;
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.Live && go.transform.parent == null && go.sceneHandle == next.handle) Engine.Wake(go);
            if (mode == LoadSceneMode.Single && activeSceneChanged != null) activeSceneChanged(old, next);
            Host.Print("[scene] " + name);
        }
    }
}
