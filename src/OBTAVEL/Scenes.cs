using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// The game's scenes; each value is the scene's build index and each name its scene name.
    /// LevelButton.GameTypes is cast to it, so Puzzle and the later members keep their numbers.
    /// </summary>
    public enum Scenes
    {
        None = -1,
        MainMenu,
        Map,
        Flight,
        PurchaseMeNew,
        RateMeScene,
        HomeADSBox,
        Puzzle = 8,
        Associations = 9,
        Tubes = 10,
        Encircle = 11,
        AlienAttack = 12
    }

    public static class ScenesExtensions
    {
        /// <summary>
        /// Lets a set of scene names be written with Scenes members: adds the member's name.
        /// </summary>
        public static void Add(this HashSet<string> names, Scenes scene)
        {
            names.Add(scene.ToString());
        }
    }
}
