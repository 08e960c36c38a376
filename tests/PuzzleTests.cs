/*
 * Plays puzzle levels through the Level helper and drags pieces to their places, checking how
 * PuzzleController hands out pieces, completes a picture and moves on. Current looks the live
 * controller up on each call because finishing a picture replaces it with another. Shown picks the
 * single visible piece waiting in the slot, DragHome drops a piece on its parent's position, and
 * AssertInSlot checks that a piece waits unplaced and draggable at the first placeholder.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PuzzleTests
    {
        static PuzzleController Current { get { return Object.FindObjectOfType<PuzzleController>(); } }

        /// <summary>
        /// The piece waiting in the visible slot: the one not placed and not shrunk away.
        /// </summary>
        static PuzzleItemController Shown(PuzzleController puzzle)
        {
            return puzzle.pieces.Single(p => !p.isPlaced && p.transform.localScale.x > 0);
        }

        static void DragHome(PuzzleItemController piece)
        {
            // The parent marks the piece's home, so a drop at the parent's position places it.
            Vector3 place = piece.transform.parent.position;
            Commands.Drag(piece.name, place.x, place.y);
        }

        static void AssertInSlot(PuzzleController puzzle, PuzzleItemController piece)
        {
            Assert.False(piece.isPlaced);
            Assert.True(piece.thisCollider.enabled);
            // The position must match the first shown placeholder to two decimal places.
            Assert.Equal(0, Vector2.Distance(puzzle.showedPlaceholders[0].position, piece.transform.position), 2);
        }

        [Fact]
        public void PiecesSnapOrGoBackAndEachPictureLeadsToTheNext()
        {
            Level.Play(2);
            string[] names = { "Rocket", "Satelite" };
            string first = Current.name;
            Assert.Contains(first, names);
            // Three seconds let the first piece fly into the slot.
            Commands.Wait(3);

            // A piece flies to the slot; dropped elsewhere it goes back there.
            PuzzleController puzzle = Current;
            PuzzleItemController piece = Shown(puzzle);
            AssertInSlot(puzzle, piece);
            // A drop at (0, -3) misses the place; a second later the piece is back in the slot,
            // still unplaced.
            Commands.Drag(piece.name, 0, -3);
            Commands.Wait(1);
            AssertInSlot(puzzle, piece);

            // Each placed piece frees the slot for the next hidden one.
            for (int i = 0; i < 4; i++)
            {
                piece = Shown(puzzle);
                DragHome(piece);
                Assert.True(piece.isPlaced);
                Assert.Equal(Vector3.zero, piece.transform.localPosition);
                // No hidden piece remains after the fourth, so the slot is checked only after the
                // first three.
                if (i < 3)
                {
                    Commands.Wait(2);
                    AssertInSlot(puzzle, Shown(puzzle));
                }
            }
            Assert.True(Level.Printed("WIN"));
            Assert.True(puzzle.completePuzzle.activeSelf);
            Assert.False(puzzle.puzzle.activeSelf);
            Assert.True(Level.Printed("playAnim " + first + "Idle"));
            // The picture's animation history holds the Idle clip, then Move.
            Assert.Equal(new[] { first + "Idle", first + "Move" }, puzzle.animatedPuzzle.AnimationState.History.Select(e => e.Animation));

            // The complete picture's clip ends in its event: the other puzzle comes.
            Commands.Wait(1);
            Assert.False(Level.Printed("completePuzzle"));
            Commands.Wait(1.5f);
            // The event fires between one and two and a half seconds after the win, and the next
            // controller is the other picture.
            Assert.True(Level.Printed("completePuzzle"));
            Assert.NotEqual(first, Current.name);
            Assert.Contains(Current.name, names);
            Commands.Wait(3);
            puzzle = Current;
            for (int i = 0; i < 4; i++)
            {
                DragHome(Shown(puzzle));
                Commands.Wait(2);
            }
            Commands.Wait(1);
            Assert.True(Level.Printed("Winner"));
            // Finishing both pictures of level 2 sets CompleteLevel to 2 and stores level 3 as the
            // next profile.
            Assert.Equal(2, PlayerPrefs.GetInt("CompleteLevel"));
            Assert.Equal(3, OBTAVEL.BufferManager.GetVar<LevelButton>(Vars.LevelProfile).levelNumber);
        }

        [Fact]
        public void PauseHoldsThePiecesResumeFreesThemMenuGoesToMap()
        {
            Level.Play(5);
            Commands.Wait(3);
            PuzzleController puzzle = Current;
            PuzzleItemController piece = Shown(puzzle);
            // pause disables the shown piece's collider, so a drag during the pause leaves it
            // unplaced; resume enables the collider again.
            puzzle.pause();
            Assert.False(piece.thisCollider.enabled);
            puzzle.resume();
            Assert.True(piece.thisCollider.enabled);
            puzzle.pause();
            DragHome(piece);
            Assert.False(piece.isPlaced);
            Assert.False(piece.thisCollider.enabled);
            puzzle.resume();
            DragHome(piece);
            Assert.True(piece.isPlaced);

            Commands.Click("MenuButton");
            Level.WaitFor("Map");
            // After leaving level 5 for the map by the menu, CompleteLevel reads 4.
            Assert.Equal(4, PlayerPrefs.GetInt("CompleteLevel"));
        }
    }
}
