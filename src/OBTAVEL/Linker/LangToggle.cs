/*
 * Adds only a LinkerWarning field to the localization LangToggle, and is hidden from Add
 * Component.
 */
namespace OBTAVEL.Linker
{
    [UnityEngine.AddComponentMenu("")]
    public class LangToggle : OBTAVEL.Localization.LangToggle
    {
        public LinkerWarning lm;
    }
}
