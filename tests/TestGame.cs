using System.IO;
using Example;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the example does, on fresh PlayerPrefs unless a folder is given.
    /// </summary>
    public static class TestGame
    {
        public static string Start(RuntimePlatform platform = RuntimePlatform.LinuxEditor, string prefs = null)
        {
            Host.Reset();
            prefs = prefs ?? NewFolder();
            Commands.Setup(prefs, null, platform);
            Host.Start();
            return prefs;
        }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "space-game-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
