/*
 * Adds only a LinkerWarning field to the localization SlidingPanel, and is hidden from Add
 * Component.
 */
namespace OBTAVEL.Linker
{
    [UnityEngine.AddComponentMenu("")]
    public class SlidingPanel : OBTAVEL.Localization.SlidingPanel
    {
        public LinkerWarning lm;
    }
}
