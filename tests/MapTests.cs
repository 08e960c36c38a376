/*
 * Drives the game from the main menu to the Map scene with a chosen progress and rocket place. It
 * then checks the map built from the level file and what tapping a level does. OpenMap writes
 * CompleteLevel and CurPlanet after TestGame.Start and before clicking Play, so the map reads them
 * as it loads. Level finds a button by its number name, and Child finds a button's direct child by
 * name for the lock, flag and image checks.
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
    /// The level map (levels from the level file, progress, flag, lines, position) and a
    /// level click (the task pop-up, the chosen level, the play button, BlockAllLevels).
    /// </summary>
    public class MapTests
    {
        /// <summary>
        /// Starts the game with this progress ("CompleteLevel") and rocket place ("CurPlanet"),
        /// and plays from the main menu to the map.
        /// </summary>
        internal static void OpenMap(int complete = 0, int planet = 0)
        {
            TestGame.Start();
            PlayerPrefs.SetInt("CompleteLevel", complete);
            PlayerPrefs.SetInt("CurPlanet", planet);
            Assert.True(Commands.Click("Play"));
            // Two seconds cover the scene switch, and the scene-name check fails if the switch
            // didn't happen.
            Commands.Wait(2);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }

        static LevelButton Level(int number)
        {
            return GameObject.Find(number.ToString()).GetComponent<LevelButton>();
        }

        static GameObject Child(LevelButton level, string name)
        {
            // Searches direct children only and gives null when none matches.
            foreach (Transform child in level.transform)
                if (child.name == name)
                    return child.gameObject;
            return null;
        }

        [Fact]
        public void MapShowsTheLevelFileWithProgressFlagLinesAndMusic()
        {
            OpenMap(complete: 2, planet: 2);
            MapController map = MapController.Instance;
            // The level file holds eight levels; level 4 is the tubes level checked below.
            Assert.Equal(8, map.LevelsList.Count);

            // Settings from the level file.
            LevelButton tubes = Level(4);
            Assert.Equal((LevelButton.GameTypes.Tubes, LevelButton.TubeTypes.Electrics, LevelButton.PlanetType.Islands),
                (tubes.gameType, tubes.tubeType, tubes.planetType));
            // Level 4 is 4 by 4 with nine tubes, its start at the top-left corner and its finish
            // at the bottom-right.
            Assert.Equal((4, 4, 9), (tubes.width, tubes.height, tubes.tubesCount));
            Assert.True(tubes.GetSlot(0, 0).isStart && tubes.GetSlot(3, 3).isFinish);
            Assert.Equal(new[] { LevelButton.PuzzleTypes.Rocket, LevelButton.PuzzleTypes.Satelite }, Level(2).puzzleTypesArray);
            Assert.Equal(1, Level(3).encircleCount);
            // The landing sprite is the same instance that MapScene gives for Islands.
            Assert.Same(MapScene.PlanetSprite(LevelButton.PlanetType.Islands), tubes.landingPlanetSprite);

            for (int n = 1; n <= 8; n++)
            {
                // With progress 2, levels 1 to 3 are unlocked and the flag shows on level 2 alone.
                Assert.Equal(n > 3, Child(Level(n), "Lock").activeSelf);
                Assert.Equal(n == 2, Child(Level(n), "Flag").activeSelf);
            }
            for (int n = 1; n < 8; n++)
                Assert.Equal(Level(n + 1).transform.position, Level(n).GetComponent<LineRenderer>().GetPosition(1));

            // Centred on the last completed level.
            Assert.Equal(0, Level(2).transform.position.y, 3);
            Assert.Contains(Host.Log, l => l.StartsWith("[sound] play MapMusic loop"));
            Assert.Equal(map.cameraBgColor, Camera.main.backgroundColor);
        }

        [Fact]
        public void MapPositionKeepsToTheLevelList()
        {
            OpenMap(complete: 0);
            Assert.Equal(0, Level(1).transform.position.y, 3);

            // Progress past the eight levels still centres on level 8 and leaves it unlocked.
            OpenMap(complete: 20);
            Assert.Equal(0, Level(8).transform.position.y, 3);
            Assert.False(Child(Level(8), "Lock").activeSelf);
        }

        [Fact]
        public void TheFirstTapAfterLaunchOpensLevelOne()
        {
            OpenMap(complete: 0);
            // As at launch: no touch has ended yet.
            LevelButton.isTouched = false;
            Commands.Tap("1");
            Assert.Same(Level(1), BufferManager.GetVar<LevelButton>(Vars.LevelProfile));
        }

        [Fact]
        public void LevelClickOpensTheTaskAndStoresTheLevel()
        {
            OpenMap(complete: 0);
            PopUpTaskMenu menu = Object.FindObjectOfType<PopUpTaskMenu>();

            // A locked level does nothing.
            Commands.Tap("3");
            Commands.Wait(0.5f);
            // A locked tap leaves the pop-up at zero scale and logs no Pop2 sound.
            Assert.Equal(Vector3.zero, menu.transform.localScale);
            Assert.DoesNotContain(Host.Log, l => l.Contains("Pop2"));

            Commands.Tap("1");
            Commands.Wait(0.5f);
            LevelButton level = Level(1);
            Assert.Equal(Vector3.one, menu.transform.localScale);
            Assert.Equal("TubesTask", menu.taskImage.sprite.name);
            Assert.Same(level, BufferManager.GetVar<LevelButton>(Vars.LevelProfile));
            // Level 1 stores Mars as the next planet and Tubes as the game scene, while the play
            // button targets Flight.
            Assert.Equal(LevelButton.PlanetType.Mars, BufferManager.GetVar<LevelButton.PlanetType>(Vars.NextPlanet));
            Assert.Equal(Scenes.Tubes, BufferManager.GetVar<Scenes>(Vars.SceneToPlay));
            Assert.Same(Child(level, "image").GetComponent<SpriteRenderer>().sprite, BufferManager.GetVar<Sprite>(Vars.LandingPlanet));
            Assert.Equal(Scenes.Flight, menu.playButton.target);
            // The line ends on the level's position with z set to -5.
            Assert.Equal(new Vector3(level.transform.position.x, level.transform.position.y, -5), menu.line.GetPosition(1));

            // The same level again hides the menu.
            Commands.Tap("1");
            Commands.Wait(0.5f);
            Assert.Equal(Vector3.zero, menu.transform.localScale);
        }

        [Fact]
        public void PlayButtonFliesOrGoesStraightToTheGameAndBlocksLevels()
        {
            // The rocket stands on level 2's planet.
            OpenMap(complete: 2, planet: 2);
            PopUpTaskMenu menu = Object.FindObjectOfType<PopUpTaskMenu>();
            Commands.Tap("5");
            Commands.Tap("2");
            // The locked level 5 tap changes nothing. Level 2, where the rocket stands, sends Play
            // straight to Puzzle, while level 1 needs a Flight first.
            Assert.Equal(Scenes.Puzzle, menu.playButton.target);
            Commands.Tap("1");
            Assert.Equal(Scenes.Flight, menu.playButton.target);

            Assert.True(Commands.Click("PlayButton"));
            // After Play the map is blocked: a tap on level 3 leaves level 1 as the stored
            // profile.
            Assert.True(MapController.Instance.isLevelSelected);
            Commands.Tap("3");
            Assert.Same(Level(1), BufferManager.GetVar<LevelButton>(Vars.LevelProfile));

            Commands.Wait(3);
            Assert.Equal("Flight", SceneManager.GetActiveScene().name);
        }
    }
}
