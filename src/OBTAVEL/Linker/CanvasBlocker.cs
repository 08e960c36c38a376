/*
 * Adds only a LinkerWarning field to OBTAVEL.CanvasBlocker, and is hidden from Add Component.
 */
namespace OBTAVEL.Linker
{
    [UnityEngine.AddComponentMenu("")]
    public class CanvasBlocker : OBTAVEL.CanvasBlocker
    {
        public LinkerWarning lm;
    }
}
