using UnityEngine;

namespace OBTAVEL.Linker
{
    /// <summary>
    /// Adds nothing to OBTAVELSettingsData. It exists only as its own named type.
    /// </summary>
    public class ProjectSettingsContainer : OBTAVEL.OBTAVELSettingsData
    {
    }
}
