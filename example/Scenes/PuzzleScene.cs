using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The Puzzle scene: a puzzle prefab per puzzle type, named after it. Each holds a board of
    /// four places with their pieces, one visible slot the pieces wait in, and the complete
    /// picture whose clip calls CompletePuzzleAnimation when it ends.
    /// </summary>
    public static class PuzzleScene
    {
        // The places of the four pieces around the board's centre.
        static readonly Vector2[] places = { new Vector2(-1, 1), new Vector2(1, 1), new Vector2(-1, -1), new Vector2(1, -1) };

        public static void Build()
        {
            Make.Camera();
            PuzzleSceneController game = Make.Obj("PuzzleSceneController").AddComponent<PuzzleSceneController>();
            game.Puzzles = new List<GameObject>();
            foreach (string type in Enum.GetNames(typeof(LevelButton.PuzzleTypes)))
                game.Puzzles.Add(Make.Prefab(Puzzle(type)));
            game.PlanetBGList = TubesScene.PlanetBackgrounds();
            game.menuButton = TubesScene.MenuButton();
            game.finalMenu = TubesScene.FinalMenu(out game.leveLoader);
        }

        static GameObject Puzzle(string name)
        {
            GameObject root = Make.Obj(name);
            PuzzleController puzzle = root.AddComponent<PuzzleController>();
            puzzle.puzzle = Make.SpriteObj("Board", root.transform, -3, 0, Make.Sprite(name + "Board", 4, 4));
            puzzle.placeholdersGroup = Make.Obj("Places", puzzle.puzzle.transform);
            puzzle.piecesGroup = Make.Obj("Pieces", puzzle.puzzle.transform);
            for (int i = 0; i < places.Length; i++)
            {
                Make.Obj("Place" + (i + 1), puzzle.placeholdersGroup.transform, places[i].x, places[i].y);
                GameObject piece = Make.SpriteObj("Piece" + (i + 1), puzzle.piecesGroup.transform, places[i].x, places[i].y, Make.Sprite(name + "Piece" + (i + 1), 2, 2));
                piece.AddComponent<BoxCollider2D>();
                piece.AddComponent<PuzzleItemController>();
            }
            puzzle.showedPlaceholdersGroup = Make.Obj("Slots", root.transform, 4, 0);
            Make.SpriteObj("Slot", puzzle.showedPlaceholdersGroup.transform, 0, 0, Make.Sprite("Slot", 2, 2));

            // The complete picture: its clip plays when it shows and calls the event at its end.
            puzzle.completePuzzle = Make.SpriteObj("Complete", root.transform, -3, 0, Make.Sprite(name + "Picture", 4, 4));
            puzzle.completePuzzle.AddComponent<CompletePuzzle>();
            AnimationClip clip = new AnimationClip("CompletePuzzle", 2.5f);
            clip.AddEvent(new AnimationEvent { time = 2, functionName = "CompletePuzzleAnimation" });
            puzzle.thisAnimator = puzzle.completePuzzle.AddComponent<Animation>();
            puzzle.thisAnimator.AddClip(clip, clip.name);
            puzzle.thisAnimator.clip = clip;
            puzzle.thisAnimator.playAutomatically = true;
            puzzle.animatedPuzzle = Make.Obj("Animated", puzzle.completePuzzle.transform).AddComponent<SkeletonAnimation>();
            return root;
        }
    }
}
