/*
 * Builds the Encircle scene: a camera, the controller, one shared point prefab and three picture
 * prefabs. Each picture prefab gets its points from a flat list of x, y pairs. The menu button and
 * the final menu are borrowed from TubesScene's builders, which also fill the controller's level
 * loader through an out parameter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The Encircle scene: picture prefabs, each with its points P1..P5 in circle order (a point
    /// prefab is put on each), the final menu and the menu button.
    /// </summary>
    public static class EncircleScene
    {
        public static void Build()
        {
            Make.Camera();
            EncircleSceneController game = Make.Obj("EncircleSceneController").AddComponent<EncircleSceneController>();
            // One point prefab is shared by all three pictures.
            GameObject point = Point();
            game.encirclesPrfabs = new List<GameObject>
            {
                Picture("Star", point, 0, 3, 3, 1, 2, -2.5f, -2, -2.5f, -3, 1),
                Picture("House", point, 0, 3, 2.5f, 1, 2.5f, -2.5f, -2.5f, -2.5f, -2.5f, 1),
                Picture("Rocket", point, 0, 3.5f, 1.5f, 0.5f, 1.5f, -3, -1.5f, -3, -1.5f, 0.5f)
            };
            game.menuButton = TubesScene.MenuButton().GetComponent<RectTransform>();
            // FinalMenu writes game.levelLoader through its out parameter while it builds the
            // menu.
            game.finalMenu = TubesScene.FinalMenu(out game.levelLoader).GetComponent<RectTransform>();
        }

        static GameObject Point()
        {
            GameObject point = Make.Obj("Point");
            point.AddComponent<BoxCollider2D>();
            point.AddComponent<LineRenderer>();
            EnCirclePoint script = point.AddComponent<EnCirclePoint>();
            script.text = Make.Obj("Text", point.transform).AddComponent<TextMesh>();
            // The star sprite sits at the point's centre and is half a unit square.
            script.star = Make.SpriteObj("Star", point.transform, 0, 0, Make.Sprite("Star", 0.5f, 0.5f)).transform;
            return Make.Prefab(point);
        }

        /// <summary>
        /// A picture with its points at the given x, y pairs.
        /// </summary>
        static GameObject Picture(string name, GameObject point, params float[] xy)
        {
            GameObject root = Make.Obj(name);
            root.AddComponent<LineRenderer>();
            EnCircleController picture = root.AddComponent<EnCircleController>();
            picture.allPoints = new List<EnCirclePoint>();
            picture.PointPrefab = point;
            // The picture sprite is 6 by 6, named after the picture, and centred on the root.
            picture.picture = Make.SpriteObj("Picture", root.transform, 0, 0, Make.Sprite(name, 6, 6)).GetComponent<SpriteRenderer>();
            picture.PointsGroup = Make.Obj("Points", root.transform).transform;
            // The loop steps over pairs, and i / 2 + 1 numbers them from 1: the pair at i = 4
            // becomes "P3". Points are children of PointsGroup, so their coordinates are local to
            // it.
            for (int i = 0; i < xy.Length; i += 2)
                Make.Obj("P" + (i / 2 + 1), picture.PointsGroup, xy[i], xy[i + 1]);
            return Make.Prefab(root);
        }
    }
}
