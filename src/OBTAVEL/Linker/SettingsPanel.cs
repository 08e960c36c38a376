/*
 * Adds only a LinkerWarning field to OBTAVEL.SettingsPanel, and is hidden from Add Component.
 */
namespace OBTAVEL.Linker
{
    [UnityEngine.AddComponentMenu("")]
    public class SettingsPanel : OBTAVEL.SettingsPanel
    {
        public LinkerWarning lm;
    }
}
