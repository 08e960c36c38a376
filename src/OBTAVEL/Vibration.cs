using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The vibration setting (PlayerPrefs "Vibration", 1 = on, the default) and the phone's
    /// vibrator, which only phones have.
    /// </summary>
    public static class Vibration
    {
        private const string key = "Vibration";

        public static event Action<bool> OnVibroEnabled;

        public static bool IsEnabled()
        {
            return PlayerPrefs.GetInt(key, 1) == 1;
        }

        /// <summary>
        /// Changes the setting; save writes the prefs to disk at once.
        /// </summary>
        public static void SetEnabled(bool enabled, bool save = true)
        {
            PlayerPrefs.SetInt(key, enabled ? 1 : 0);
            if (save)
                PlayerPrefs.Save();
            if (OnVibroEnabled != null)
                OnVibroEnabled(enabled);
        }

        public static bool IsAllowPlatform(RuntimePlatform platform)
        {
            return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        }

        /// <summary>
        /// Vibrates while the setting is on, on a phone.
        /// </summary>
        public static void Vibrate()
        {
            if (IsEnabled() && IsAllowPlatform(Application.platform))
                Handheld.Vibrate();
        }
    }
}
