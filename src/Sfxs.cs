/// <summary>
/// Names of shared sound effects, loaded by AudioController.PlaySound.
/// </summary>
public static class Sfxs
{
    public const string Pop2 = "Pop2";
}
