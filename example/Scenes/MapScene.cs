/*
 * Builds the level map. Eight level buttons zigzag up a map object inside a ScrollRect, and their
 * saved settings are loaded before each button's image takes its planet sprite and colour. A
 * MapController gets the map, the button group and the scroll view. The task pop-up carries one
 * task sprite per game kind and a play button. A "Back" object targets the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;
using OBTAVEL.SceneManagement;

namespace Example
{
    /// <summary>
    /// The level map: a level button per level of the level file on a scrolling map, the task
    /// pop-up with its play button, and Escape back to the main menu.
    /// </summary>
    public static class MapScene
    {
        /// <summary>
        /// This count fixes both the number of buttons and the map's height.
        /// </summary>
        const int LevelCount = 8;

        /// <summary>
        /// The cache is static, so it outlives scene loads; each planet's sprite is made on first
        /// request and reused after that.
        /// </summary>
        static readonly Dictionary<LevelButton.PlanetType, Sprite> planets = new Dictionary<LevelButton.PlanetType, Sprite>();

        /// <summary>
        /// One sprite asset per planet, shared by the map and the flight (the flight takes the
        /// landing planet out of its obstacles by this very sprite).
        /// </summary>
        public static Sprite PlanetSprite(LevelButton.PlanetType type)
        {
            Sprite sprite;
            if (!planets.TryGetValue(type, out sprite))
            {
                sprite = Make.Sprite("Planet" + type, 4, 4);
                planets[type] = sprite;
            }
            return sprite;
        }

        public static void Build()
        {
            Make.Camera();

            GameObject view = Make.UI("MapView");
            GameObject map = Make.UI("Map", view.transform);
            // Height 3 × 8 + 6 = 30. The buttons span y -10.5 to 10.5 (21 units), which leaves 4.5
            // units of map above and below them.
            map.GetComponent<RectTransform>().sizeDelta = new Vector2(12, 3 * LevelCount + 6);
            ScrollRect scroll = view.AddComponent<ScrollRect>();
            GameObject levels = Make.UI("LevelsGroup", map.transform);

            // Buttons zigzag up the map, 3 units apart, level 1 at the bottom.
            List<SpriteRenderer> images = new List<SpriteRenderer>();
            for (int i = 0; i < LevelCount; i++)
            {
                // i = 0 gives (-2.5, -10.5), i = 1 gives (2.5, -7.5), and so on up to i = 7 at
                // (2.5, 10.5); the rows are centred on the map's middle.
                float x = i % 2 == 0 ? -2.5f : 2.5f, y = -1.5f * (LevelCount - 1) + 3 * i;
                // The buttons are named "1" to "8", in the order the saves are read.
                images.Add(LevelButtonObj((i + 1).ToString(), levels.transform, x, y));
            }

            // The engine loads each button's saved settings with the scene.
            GameObject savesObj = Make.Obj("LevelSaves");
            LevelSavesController saves = savesObj.AddComponent<LevelSavesController>();
            // This must run before the loop below, which reads each button's planetType and
            // planetColor.
            saves.LoadSaves(levels.transform);
            // Each button shows its planet.
            foreach (SpriteRenderer image in images)
            {
                // Each image's parent is the button object that LevelButtonObj built, which holds
                // the LevelButton.
                LevelButton level = image.transform.parent.GetComponent<LevelButton>();
                image.sprite = PlanetSprite(level.planetType);
                image.color = level.planetColor;
            }

            MapController controller = Make.Obj("MapController").AddComponent<MapController>();
            controller.cameraBgColor = new Color(0.1f, 0.1f, 0.3f, 1f);
            controller.LevelsGroup = levels.transform;
            controller.map = map.transform;
            // The level list starts empty.
            controller.LevelsList = new List<LevelButton>();
            controller.mapScrollRect = scroll;

            PopUp();

            // Scenes.MainMenu is build index 0 in ExampleScenes.
            Make.Obj("Back").AddComponent<SwitchBackToScene>().target_scene = Scenes.MainMenu;
        }

        static SpriteRenderer LevelButtonObj(string name, Transform parent, float x, float y)
        {
            GameObject go = Make.UI(name, parent, x, y);
            go.AddComponent<LineRenderer>();
            go.AddComponent<DottedLineRenderer>();
            // The collider is 1.5 square, while buttons are 3 units apart vertically and 5 apart
            // horizontally, so their colliders never overlap.
            go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            go.AddComponent<LevelButton>();

            GameObject image = Make.Obj("image", go.transform);
            SpriteRenderer renderer = image.AddComponent<SpriteRenderer>();
            image.AddComponent<Animator>();
            // A 4 by 4 planet sprite scaled by 0.3 draws 1.2 units wide, inside the 1.5-unit
            // collider.
            image.transform.localScale = Vector3.one * 0.3f;
            // The flag and the lock are found by their tags, "flag" and "lock".
            Make.SpriteObj("Flag", go.transform, 0.4f, 0.8f, Make.Sprite("Flag", 0.5f, 0.8f)).tag = "flag";
            Make.SpriteObj("Lock", go.transform, 0, 0, Make.Sprite("Lock", 0.6f, 0.6f)).tag = "lock";
            return renderer;
        }

        static void PopUp()
        {
            GameObject menuObj = Make.UI("PopUpTaskMenu");
            PopUpTaskMenu menu = menuObj.AddComponent<PopUpTaskMenu>();
            menu.line = Make.Obj("Line", menuObj.transform).AddComponent<LineRenderer>();
            menu.taskImage = Make.UI("TaskImage", menuObj.transform, 1.5f, 1.5f).AddComponent<Image>();
            menu.tubesTasks = Make.Sprite("TubesTask", 2, 2);
            menu.electricsTasks = Make.Sprite("ElectricsTask", 2, 2);
            menu.puzzleTasks = Make.Sprite("PuzzleTask", 2, 2);
            menu.encircleTasks = Make.Sprite("EncircleTask", 2, 2);
            menu.association = Make.Sprite("AssociationTask", 2, 2);

            GameObject play = Make.UI("PlayButton", menuObj.transform, 1.5f, 0.3f);
            play.AddComponent<Image>();
            menu.playButton = play.AddComponent<GoToSceneButton>();
            play.AddComponent<ButtonClickSound>();
            BlockAllLevels block = play.AddComponent<BlockAllLevels>();
            // Clicking the play button calls BlockLevels on the component that sits beside
            // GoToSceneButton and ButtonClickSound.
            play.AddComponent<Button>().onClick.AddListener(block.BlockLevels);
        }
    }
}
