/*
 * Forwards sound lookups to LocalizationManager.GetSound and ignores the multilanguage argument.
 */
using UnityEngine;

namespace OBTAVEL.Audio
{
    [System.Obsolete("This logic move to LocalizationManager.")]
    public static class LanguageAudio
    {
        public static AudioClip GetSoundByName(string name, bool multilanguage = true)
        {
            return LocalizationManager.GetSound(name);
        }
    }
}
