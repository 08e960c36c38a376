using UnityEngine;

namespace OBTAVEL
{
    public static class Languages
    {
        public enum Language
        {
            English,
            Russian,
            Ukrainian,
            German,
            French,
            Spanish
        }
    }

    /// <summary>
    /// The game's language (PlayerPrefs "Language", else the system's) and its voice clips.
    /// </summary>
    public static class LocalizationManager
    {
        public static Languages.Language GetLanguage()
        {
            int saved = PlayerPrefs.GetInt("Language", -1);
            if (System.Enum.IsDefined(typeof(Languages.Language), saved))
                return (Languages.Language)saved;
            return Application.systemLanguage.ToString().ToEnum(Languages.Language.English);
        }

        /// <summary>
        /// The clip of that name in the language's folder: Resources/Sounds/LANGUAGE/NAME.
        /// </summary>
        public static AudioClip GetSound(string name)
        {
            return Resources.Load<AudioClip>("Sounds/" + GetLanguage() + "/" + name);
        }
    }
}
