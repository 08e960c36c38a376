/*
 * Adds only a LinkerWarning field to OBTAVEL.QuitMenu, and is hidden from Add Component.
 */
namespace OBTAVEL.Linker
{
    [UnityEngine.AddComponentMenu("")]
    public class QuitMenu : OBTAVEL.QuitMenu
    {
        public LinkerWarning lm;
    }
}
