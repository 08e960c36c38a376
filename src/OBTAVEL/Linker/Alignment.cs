/*
 * Adds only a LinkerWarning field to OBTAVEL.Alignment, and is hidden from Add Component.
 */
namespace OBTAVEL.Linker
{
    [UnityEngine.AddComponentMenu("")]
    public class Alignment : OBTAVEL.Alignment
    {
        public LinkerWarning lm;
    }
}
