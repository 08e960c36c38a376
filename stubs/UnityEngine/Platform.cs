// Stand-in for the Unity engine: the device and the player (Application, Screen, Time, Input, PlayerPrefs,
// Debug, Resources, Handheld) and the attributes (written from the project's callers; nothing is drawn).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, Czech, Danish, Dutch, English, French, German, Greek, Italian, Japanese, Korean,
        Polish, Portuguese, Russian, Spanish, Swedish, Turkish, Ukrainian, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Settable here and set to LinuxEditor at start, so isEditor is true by default. In Unity,
        /// platform is read-only and reports the real player.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
        public static string dataPath { get; set; } = Path.GetFullPath("Assets");
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "SpaceGamePrefs");
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        /// <summary>
        /// Only prints the URL to the host log. Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("[url] " + url); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 and settable here. Unity's width and height are read-only and
        /// report the real display.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 320;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints a marker to the host log. Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { Host.Print("[vibrate]"); }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Host.FrameTime * timeScale; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Menu = 319, Mouse0 = 323, Mouse1 = 324
    }

    // The device's input as the host sets it; buttons and keys change at the start of a frame.
    public static class Input
    {
        internal static bool hostPressed, pressed, wasPressed;
        internal static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        internal static void BeginFrame()
        {
            wasPressed = pressed;
            pressed = hostPressed;
            keysDown = new HashSet<KeyCode>(hostKeys);
            hostKeys.Clear();
        }

        internal static void Clear()
        {
            hostPressed = pressed = wasPressed = false;
            hostKeys.Clear();
            keysDown.Clear();
            mousePosition = Vector3.zero;
        }

        /// <summary>
        /// Only button 0 ever reports anything here. Unity reports the other mouse buttons as well.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    // Kept in a file under persistentDataPath, loaded on first use and again when the path changes; every change is written.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == Application.persistentDataPath) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = Application.persistentDataPath;
                if (string.IsNullOrEmpty(loadedFrom) || !File.Exists(FilePath)) return prefs;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    if (p[0] == "i") prefs[p[1]] = int.Parse(p[2], CultureInfo.InvariantCulture);
                    else prefs[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                }
                return prefs;
            }
        }

        static string Text(object v)
        {
            return v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            // Every set rewrites the whole file at once. Unity keeps changes in memory until Save
            // is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            object v;
            if (!Prefs.TryGetValue(key, out v)) return defaultValue;
            return v is float ? (float)v : v is int ? (int)v : defaultValue;
        }

        public static void Save()
        {
            Dictionary<string, object> all = Prefs;
            if (string.IsNullOrEmpty(loadedFrom)) return;
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> p in all)
                b.Append(p.Value is int ? "i" : "f").Append('\t').Append(p.Key).Append('\t').Append(Text(p.Value)).Append('\n');
            Directory.CreateDirectory(loadedFrom);
            File.WriteAllText(FilePath, b.ToString());
        }

        internal static void ClearCache() { prefs = null; }

        internal static List<string> Lines()
        {
            List<string> keys = new List<string>(Prefs.Keys);
            keys.Sort(StringComparer.Ordinal);
            return keys.ConvertAll(k => k + " = " + Text(prefs[k]));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Host.Print("ERROR: " + message); }

        public static void LogException(Exception e)
        {
            Host.Print("ERROR: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }
    }

    // Sounds the project does not hold: blank clips named after the path's last segment.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).FullName + ":" + path;
            Object o;
            if (!cache.TryGetValue(key, out o))
                cache[key] = o = typeof(T) == typeof(AudioClip) ? new AudioClip(path.Substring(path.LastIndexOf('/') + 1)) : null;
            return o as T;
        }
    }

    // Attributes of the scripts.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1 }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; private set; }

        public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
