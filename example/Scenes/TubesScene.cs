using System;
using System.Collections.Generic;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.SceneManagement;
using Spine.Unity;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The Tubes scene: the field of the chosen level between its markers, petrol or electric
    /// pieces, both Spine backgrounds, the final menu. Also the parts the other minigames share.
    /// </summary>
    public static class TubesScene
    {
        public static void Build()
        {
            Make.Camera();
            TubePuzzleController game = Make.Obj("TubesController").AddComponent<TubePuzzleController>();

            // One tube prefab; Init gives it the sprite of its type.
            GameObject tube = Make.Prefab(Make.SpriteObj("Tube", null, 0, 0, Make.Sprite("TubeStraight")));
            tube.AddComponent<BoxCollider2D>();
            Tube piece = tube.AddComponent<Tube>();
            piece.TubesColor = Color.white;
            piece.ElectricColor = Color.yellow;
            piece.bulbController = new RuntimeAnimatorController();
            game.tubePrefab = tube;
            game.exitTtubePrefab = Make.Prefab(Make.SpriteObj("ExitTube", null, 0, 0, Make.Sprite("ExitTube")));
            game.exitElectricPrefab = Make.Prefab(Make.SpriteObj("ExitElectric", null, 0, 0, Make.Sprite("ExitElectric")));

            // Sprites in TubeItemType order: Straight, Curve, Side, Cross, Plug.
            game.tubesSprites = new List<Sprite>();
            game.electricCabelSprites = new List<Sprite>();
            foreach (string type in Enum.GetNames(typeof(LevelButton.TubeItemType)))
            {
                game.tubesSprites.Add(Make.Sprite("Tube" + type));
                game.electricCabelSprites.Add(Make.Sprite("Cable" + type));
            }

            // The field fits between the markers, 6.4 wide and high, above the banner.
            game.top = Make.Obj("Top", null, 0, 3.5f).transform;
            game.bottom = Make.Obj("Bottom", null, 0, -2.9f).transform;
            game.left = Make.Obj("Left", null, -3.2f, 0).transform;
            game.right = Make.Obj("Right", null, 3.2f, 0).transform;
            game.center = Make.Obj("Center", null, 0, 0.3f).transform;
            game.tubesGroup = Make.Obj("TubesGroup").transform;

            game.PetrolAnimBg = Make.Obj("PetrolBg").AddComponent<SkeletonAnimation>();
            game.ElectricsAnimBg = Make.Obj("ElectricsBg").AddComponent<SkeletonAnimation>();
            game.PlanetsBGPrefabList = PlanetBackgrounds();
            game.fingerTapTutorial = Make.SpriteObj("FingerTap", null, 0, 0, Make.Sprite("FingerTap"));
            game.menuButton = MenuButton();
            game.finalMenu = FinalMenu(out game.levelLoader).GetComponent<RectTransform>();

            // The banner shows on this scene; its collider keeps taps off it.
            GameObject banner = Make.Obj("BannerCollider");
            banner.AddComponent<BoxCollider2D>();
            banner.AddComponent<BannerPannelCollider>();
        }

        /// <summary>
        /// One background prefab per planet, named after it, as the minigames look them up.
        /// </summary>
        public static List<GameObject> PlanetBackgrounds()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (string planet in Enum.GetNames(typeof(LevelButton.PlanetType)))
                list.Add(Make.Prefab(Make.SpriteObj(planet, null, 0, 0, Make.Sprite(planet + "BG", 18, 10))));
            return list;
        }

        /// <summary>
        /// The menu button in the corner: back to the map.
        /// </summary>
        public static GameObject MenuButton()
        {
            GameObject button = MainMenuScene.Button("MenuButton", null, -7.5f, 4);
            button.AddComponent<GoToSceneButton>().target = Scenes.Map;
            return button;
        }

        /// <summary>
        /// The final menu above the screen (the win moves it down) with the next level's button,
        /// which flies there, and the map button.
        /// </summary>
        public static GameObject FinalMenu(out LoadNextLevel loader)
        {
            GameObject menu = Make.UI("FinalMenu", null, 0, 12);
            GameObject next = MainMenuScene.Button("NextButton", menu.transform, 2, 0);
            GoToSceneButton fly = next.AddComponent<GoToSceneButton>();
            fly.target = Scenes.Flight;
            loader = next.AddComponent<LoadNextLevel>();
            loader.gotoScene = fly;
            MainMenuScene.Button("MapButton", menu.transform, -2, 0).AddComponent<GoToSceneButton>().target = Scenes.Map;
            return menu;
        }
    }
}
