/*
 * Subclasses the native banner lifecycle without adding anything.
 */
using OBTAVEL.ADS.Core;

namespace OBTAVEL.ADS
{
    public class NativeBannerLifecycle : NativeBannerAdLifecycle
    {
    }
}
