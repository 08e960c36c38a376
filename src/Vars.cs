/// <summary>
/// Keys of the values BufferManager carries between scenes.
/// </summary>
public enum Vars
{
    CurPlanet,
    NextPlanet,
    LevelProfile,
    LandingPlanet,
    SceneToPlay,
    LevelsList
}
