namespace OBTAVEL.Linker
{
    /// <summary>
    /// The lm field's type on each Linker component; it holds nothing.
    /// </summary>
    [System.Serializable]
    public class LinkerWarning
    {
    }
}
