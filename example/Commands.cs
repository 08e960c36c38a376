/*
 * Turns script lines into simulated input for the game. Run strips a '#' comment, splits the rest
 * on whitespace, echoes the command and dispatches on its first word to methods that drive Host.
 * Setup must run first: it points the PlayerPrefs and data folders at the given paths and
 * registers the scenes, and only then can "start" load build index 0. Each input command ends with
 * at least one Host.Frame, so the game sees a press and its release in separate frames. Objects
 * are looked up by name among active objects, and world points become screen points through the
 * main camera.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The typed commands: each plays the engine's part for one input (touch, click, key, time).
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Number of move frames in a drag; with the press frame and the release frame, a drag
        /// spans 12 frames in all.
        /// </summary>
        const int dragFrames = 10;

        /// <summary>
        /// With no argument, CallerFilePath makes path this source file's own path, so the result
        /// is the folder that holds Commands.cs.
        /// </summary>
        static string SourceDir([CallerFilePath] string path = "")
        {
            return Path.GetDirectoryName(path);
        }

        /// <summary>
        /// Sets the device (PlayerPrefs folder, the folder beside the level file, platform) and
        /// registers the scenes.
        /// </summary>
        public static void Setup(string prefs, string data, RuntimePlatform platform)
        {
            Application.persistentDataPath = prefs;
            // A null data folder falls back to an "Assets" folder beside this source file.
            Application.dataPath = data ?? Path.Combine(SourceDir(), "Assets");
            Application.platform = platform;
            // Scenes must be registered before "start", which loads build index 0.
            ExampleScenes.Register();
        }

        public static void Run(string line)
        {
            // Everything from '#' on is dropped, so "tap 1 2 # go" runs as "tap 1 2", and a line
            // holding only a comment becomes empty.
            int hash = line.IndexOf('#');
            if (hash >= 0)
                line = line.Substring(0, hash);
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops runs
            // of spaces, so a blank line gives no arguments and returns without printing.
            string[] args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0)
                return;

            // The echo is rebuilt from the tokens, so it shows single spaces and no comment.
            Host.Print("> " + string.Join(" ", args));
            switch (args[0])
            {
                case "start":
                    Start();
                    return;
                case "wait":
                    Wait(Number(args[1]));
                    return;
                case "tap":
                    // Exactly two numbers after "tap" mean a world point; otherwise args[1] is
                    // taken as an object name.
                    if (args.Length == 3)
                        Tap(Number(args[1]), Number(args[2]));
                    else
                        Tap(args[1]);
                    return;
                case "drag":
                    Drag(args[1], Number(args[2]), Number(args[3]));
                    return;
                case "click":
                    Click(args[1]);
                    return;
                case "key":
                    Key(args[1]);
                    return;
                case "prefs":
                    Prefs();
                    return;
            }
            // The switch is case-sensitive, so "Start" lands here as unknown.
            Host.Print("unknown command: " + args[0]);
        }

        public static void Start()
        {
            Host.Start();
        }

        public static void Wait(float seconds)
        {
            Host.Wait(seconds);
        }

        public static void Prefs()
        {
            foreach (string pref in Host.Prefs())
                Host.Print(pref);
        }

        public static void Tap(string name)
        {
            GameObject go = Find(name);
            // Find has already reported a missing object, so the tap is simply skipped; otherwise
            // the object's world position is tapped.
            if (go != null)
                Tap(go.transform.position.x, go.transform.position.y);
        }

        /// <summary>
        /// A touch down, a frame, a touch up at a world point.
        /// </summary>
        public static void Tap(float x, float y)
        {
            // The press and the release fall in separate frames at the same screen point, so the
            // game sees one held frame and then one release.
            Vector2 screen = ToScreen(x, y);
            Host.SetMouse(screen, true);
            Host.Frame();
            Host.SetMouse(screen, false);
            Host.Frame();
        }

        /// <summary>
        /// Presses on an object, moves to a world point over some frames and releases there.
        /// </summary>
        public static void Drag(string name, float x, float y)
        {
            GameObject go = Find(name);
            if (go == null)
                return;

            Vector2 from = ToScreen(go.transform.position.x, go.transform.position.y);
            Vector2 to = ToScreen(x, y);
            Host.SetMouse(from, true);
            Host.Frame();
            for (int i = 1; i <= dragFrames; i++)
            {
                // At i = 5 the pointer is halfway (5 / 10); at i = 10 it is exactly on the target,
                // so the release frame does not move it.
                Host.SetMouse(Vector2.Lerp(from, to, (float)i / dragFrames), true);
                Host.Frame();
            }
            Host.SetMouse(to, false);
            Host.Frame();
        }

        public static bool Click(string name)
        {
            GameObject go = Find(name);
            // Returns false when no active object has the name; otherwise it sends the click and
            // lets one frame run.
            if (go == null)
                return false;
            Host.Click(go);
            Host.Frame();
            return true;
        }

        public static void Key(string name)
        {
            KeyCode key;
            // Enum.TryParse(string, out T) is case-sensitive and also accepts numeric text, so
            // "Escape" parses, while "escape" is reported as unknown.
            if (!Enum.TryParse(name, out key))
            {
                Host.Print("unknown key: " + name);
                return;
            }
            Host.PressKey(key);
            Host.Frame();
        }

        static GameObject Find(string name)
        {
            GameObject go = GameObject.Find(name);
            // A null result is reported here and also returned, and every caller skips its action
            // on null.
            if (go == null)
                Host.Print("no active object named " + name);
            return go;
        }

        static Vector2 ToScreen(float x, float y)
        {
            // The point is taken on the z = 0 plane. The z of the result is dropped when it
            // becomes a Vector2.
            return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        }

        static float Number(string text)
        {
            // The invariant culture makes "1.5" parse the same on any locale; text that is not a
            // number throws a FormatException.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
