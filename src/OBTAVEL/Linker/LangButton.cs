/*
 * Adds only a LinkerWarning field to the localization LangButton, and is hidden from Add
 * Component.
 */
namespace OBTAVEL.Linker
{
    [UnityEngine.AddComponentMenu("")]
    public class LangButton : OBTAVEL.Localization.LangButton
    {
        public LinkerWarning lm;
    }
}
