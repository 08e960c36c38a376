/*
 * Plays tube puzzle levels through the UI and checks the field's layout, tap rotation, win
 * detection, and what a win saves and offers next. Level brings the game to a chosen level as a
 * returning player, and the tests then tap tubes by their world positions. Solve walks the level's
 * slots row by row and pairs each active slot with the next entry of allTubes, so it relies on the
 * controller creating tubes in that same order. Turn and Step give the distance between angles and
 * the grid step toward a side.
 */
using System.Linq;
using Example;
using OBTAVEL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Reaches a level of the level file as a returning player does: progress saved just below it
    /// and the rocket on its planet, so the map's play button leads straight to its game.
    /// </summary>
    public static class Level
    {
        public static void Play(int number, int progress = -1)
        {
            TestGame.Start();
            // Progress defaults to one below the level, so the chosen level is the next one to
            // play; a given value overrides it, so Play(1, 3) saves 3.
            PlayerPrefs.SetInt("CompleteLevel", progress < 0 ? number - 1 : progress);
            PlayerPrefs.SetInt("CurPlanet", number);
            Commands.Click("Play");
            WaitFor("Map");
            // Tapping the planet selects its level; the half second lets the panel open before
            // PlayButton is clicked.
            Commands.Tap(number.ToString());
            Commands.Wait(0.5f);
            Commands.Click("PlayButton");
            // The scene to wait for is named after the game type of the level profile held in the
            // shared buffer.
            WaitFor(BufferManager.GetVar<LevelButton>(Vars.LevelProfile).gameType.ToString());
        }

        public static void WaitFor(string scene)
        {
            // Polls up to 100 times at 0.1 s, about ten seconds, then fails if the scene still
            // differs; the extra 0.1 s lets the new scene start.
            for (int i = 0; i < 100 && SceneManager.GetActiveScene().name != scene; i++)
                Commands.Wait(0.1f);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Commands.Wait(0.1f);
        }

        public static bool Printed(string start)
        {
            // True when any log line so far begins with the prefix, including lines from earlier
            // steps of the same test.
            return Host.Log.Any(line => line.StartsWith(start));
        }
    }

    public class TubesTests
    {
        /// <summary>
        /// Looked up on every access, so after a level load the new scene's controller is found.
        /// </summary>
        static TubePuzzleController Game { get { return Object.FindObjectOfType<TubePuzzleController>(); } }

        static float Turn(float a, float b)
        {
            // Gives the smallest angle between two headings, from 0 to 180 degrees. The extra +
            // 360 keeps a negative difference positive; 350 and 10 give d = 340 and a result of
            // 20.
            float d = ((a - b) % 360 + 360) % 360;
            return System.Math.Min(d, 360 - d);
        }

        static Vector3 Step(Tube.Positions side)
        {
            // Unit grid offset toward a side; anything other than Up, Right or Down counts as
            // left.
            return side == Tube.Positions.Up ? new Vector3(0, 1) : side == Tube.Positions.Right ? new Vector3(1, 0)
                : side == Tube.Positions.Down ? new Vector3(0, -1) : new Vector3(-1, 0);
        }

        /// <summary>
        /// Taps every tube to its slot's orientation turned by the given quarters: straights and
        /// crosses by their own turn, the others not at all.
        /// </summary>
        static void Solve(int straightTurn = 0, int crossTurn = 0)
        {
            LevelButton level = Game.profile;
            int n = 0;
            for (int i = 0; i < level.height; i++)
                for (int j = 0; j < level.width; j++)
                    if (level.GetSlotActive(i, j))
                    {
                        TubeEditorButton slot = level.GetSlot(i, j);
                        Tube tube = Game.allTubes[n++];
                        int turn = slot.tubeType == LevelButton.TubeItemType.Straight ? straightTurn
                            : slot.tubeType == LevelButton.TubeItemType.Cross ? crossTurn : 0;
                        // Quarter taps from the current position to the target; + 8 keeps the sum
                        // non-negative before % 4, so target 1 from current 3 gives (1 - 3 + 8) %
                        // 4 = 2.
                        int taps = ((int)slot.orientation + turn - (int)tube.curPosition + 8) % 4;
                        for (int k = 0; k < taps; k++)
                            Commands.Tap(tube.transform.position.x, tube.transform.position.y);
                    }
        }

        [Theory]
        [InlineData(1, "Tube", "TubesMusic")]
        [InlineData(4, "Cable", "ElectricMusic")]
        public void FieldIsLaidOutScrambledTurnedByTapsAndWon(int number, string graphics, string music)
        {
            // Each level's tube sprite prefix and music track are checked, and only the petrol or
            // the electric background is active, matching the level's tube type.
            Level.Play(number);
            TubePuzzleController game = Game;
            LevelButton level = game.profile;
            Assert.Equal(number, level.levelNumber);
            Assert.True(Level.Printed("[sound] play " + music));
            Assert.Equal(level.tubeType == LevelButton.TubeTypes.Petrol, game.PetrolAnimBg.gameObject.activeSelf);
            Assert.Equal(level.tubeType == LevelButton.TubeTypes.Electrics, game.ElectricsAnimBg.gameObject.activeSelf);
            Assert.True(game.fingerTapTutorial.activeSelf);
            Commands.Wait(1);

            // Every active slot has its tube, the field spans the markers and sits on the centre.
            Assert.Equal(level.tubesCount, game.allTubes.Count);
            Assert.All(game.allTubes, t => Assert.StartsWith(graphics, t.thisRenderer.sprite.name));
            float[] xs = game.allTubes.Select(t => t.transform.position.x).ToArray();
            float[] ys = game.allTubes.Select(t => t.transform.position.y).ToArray();
            // Grid step from the spread of x positions over width - 1 gaps; tubes from -3 to 3 on
            // a width-4 field give 2, and the left and right markers must lie width steps apart.
            float step = (xs.Max() - xs.Min()) / (level.width - 1);
            Assert.Equal(game.right.position.x - game.left.position.x, step * level.width, 2);
            Assert.Equal(game.center.position.x, (xs.Max() + xs.Min()) / 2, 2);
            Assert.Equal(game.center.position.y, (ys.Max() + ys.Min()) / 2, 2);
            // The scramble turned each tube to its position.
            Assert.All(game.allTubes, t => Assert.Equal(0, Turn(Tube.PositionRotation[t.curPosition], t.transform.eulerAngles.z), 1));

            // The end pieces lie one step outside the start and the finish.
            Vector3[] ends = game.tubesGroup.Cast<Transform>().Where(t => t.GetComponent<Tube>() == null).Select(t => t.position).ToArray();
            // Exactly two children of the group lack a Tube component. Each start or finish tube
            // must have one of them within 0.01, one grid step toward its orientation.
            Assert.Equal(2, ends.Length);
            int n = 0;
            for (int i = 0; i < level.height; i++)
                for (int j = 0; j < level.width; j++)
                    if (level.GetSlotActive(i, j))
                    {
                        Vector3 at = game.allTubes[n++].transform.position;
                        TubeEditorButton slot = level.GetSlot(i, j);
                        if (slot.isStart || slot.isFinish)
                        {
                            Vector3 end = at + Step(slot.isStart ? level.startOrient : level.finishOrient) * step;
                            Assert.Contains(ends, e => Vector2.Distance(e, end) < 0.01f);
                        }
                    }

            // A tap turns a tube a quarter clockwise.
            Tube tube = game.allTubes[0];
            Tube.Positions before = tube.curPosition;
            // One tap, then a second to let the turn finish before the rotation is read.
            Commands.Tap(tube.transform.position.x, tube.transform.position.y);
            Commands.Wait(1);
            Assert.Equal(((int)before + 1) % 4, (int)tube.curPosition);
            Assert.Equal(0, Turn(Tube.PositionRotation[tube.curPosition], tube.transform.eulerAngles.z), 1);

            // No WINNER line before solving, so the line found afterwards comes from this solve.
            Assert.False(Level.Printed("WINNER"));
            Solve();
            Assert.True(Level.Printed("WINNER"));
            // Winning saves the level number as progress, starts the background animation, and
            // enables animators on plug tubes, which exist only on electric levels.
            Assert.Equal(number, PlayerPrefs.GetInt("CompleteLevel"));
            Assert.Equal("animation", game.bgAnim.AnimationState.GetCurrent(0).Animation);
            foreach (Tube plug in game.allTubes.Where(t => t.GetComponent<Animator>() != null))
                Assert.True(plug.GetComponent<Animator>().enabled);
            Assert.Equal(level.tubeType == LevelButton.TubeTypes.Electrics, game.allTubes.Any(t => t.GetComponent<Animator>() != null));
            // After 3.5 s the final menu has reached y = 2 and the tap tutorial is hidden.
            Commands.Wait(3.5f);
            Assert.Equal(2, game.finalMenu.position.y, 2);
            Assert.False(game.fingerTapTutorial.activeSelf);
        }

        /// <summary>
        /// The last level: a straight counts turned either way along its axis, a cross any way;
        /// no tutorial from level 5 on, no next button, the map button goes to the map.
        /// </summary>
        [Fact]
        public void StraightCountsEitherWayCrossAnyWayOnTheLastLevel()
        {
            Level.Play(8);
            Assert.False(Game.fingerTapTutorial.activeSelf);
            Assert.False(Game.levelLoader.gameObject.activeSelf);
            Commands.Wait(1);
            // Straights turned half a turn and crosses turned a quarter from their slot
            // orientation still win.
            Solve(straightTurn: 2, crossTurn: 1);
            Assert.True(Level.Printed("WINNER"));
            Assert.Equal(8, PlayerPrefs.GetInt("CompleteLevel"));
            Assert.Equal(8, BufferManager.GetVar<LevelButton>(Vars.LevelProfile).levelNumber);
            Commands.Wait(3.5f);
            Commands.Click("MapButton");
            Level.WaitFor("Map");
        }

        [Fact]
        public void WinKeepsHigherProgressAndTheNextButtonFliesToTheNextLevel()
        {
            // Saved progress 3 is above level 1, so the win keeps 3 rather than lowering it to 1.
            Level.Play(1, progress: 3);
            Commands.Wait(1);
            Solve();
            Assert.True(Level.Printed("WINNER"));
            Assert.Equal(3, PlayerPrefs.GetInt("CompleteLevel"));
            // The win already buffers level 2 as the profile, Puzzle as the scene to play and
            // level 2's planet as the next one, before NextButton leads to Flight.
            LevelButton next = BufferManager.GetVar<LevelButton>(Vars.LevelProfile);
            Assert.Equal(2, next.levelNumber);
            Assert.Equal(Scenes.Puzzle, BufferManager.GetVar<Scenes>(Vars.SceneToPlay));
            Assert.Equal(next.planetType, BufferManager.GetVar<LevelButton.PlanetType>(Vars.NextPlanet));
            Commands.Wait(3.5f);
            Commands.Click("NextButton");
            Level.WaitFor("Flight");
        }
    }
}
