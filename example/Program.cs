using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host: reads typed commands from standard input, one a line, and plays the game.
    /// Options: --prefs DIR (PlayerPrefs folder), --data DIR (Application.dataPath; the level file
    /// lies beside it), --platform NAME (Application.platform, e.g. Android or IPhonePlayer).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = Path.Combine(Path.GetTempPath(), "space-game-prefs");
            string data = null;
            RuntimePlatform platform = RuntimePlatform.LinuxEditor;

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--prefs": prefs = args[i + 1]; break;
                    case "--data": data = args[i + 1]; break;
                    case "--platform": platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("usage: Example [--prefs DIR] [--data DIR] [--platform NAME] < commands");
                        return 2;
                }
            }

            Commands.Setup(prefs, data, platform);
            string line;
            while ((line = Console.ReadLine()) != null)
                Commands.Run(line);
            return 0;
        }
    }
}
