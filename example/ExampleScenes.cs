/*
 * Registers each scene builder with Host under its name and build index. Indices 6, 7 and 9 are
 * left unused. Index 0, MainMenu, is the scene that "start" loads first, so Register must run
 * before Host.Start, as Commands.Setup does.
 */
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The build settings: each scene's name, build index (its OBTAVEL.Scenes value) and builder.
    /// </summary>
    public static class ExampleScenes
    {
        public static void Register()
        {
            Host.RegisterScene("MainMenu", 0, MainMenuScene.Build);
            Host.RegisterScene("Map", 1, MapScene.Build);
            Host.RegisterScene("Flight", 2, FlightScene.Build);
            Host.RegisterScene("PurchaseMeNew", 3, OfferScenes.BuildPurchaseMeNew);
            Host.RegisterScene("RateMeScene", 4, OfferScenes.BuildRateMeScene);
            Host.RegisterScene("HomeADSBox", 5, OfferScenes.BuildHomeADSBox);
            Host.RegisterScene("Puzzle", 8, PuzzleScene.Build);
            Host.RegisterScene("Tubes", 10, TubesScene.Build);
            Host.RegisterScene("Encircle", 11, EncircleScene.Build);
        }
    }
}
