using OBTAVEL;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start-up, through the game's own code as the example joins it.
    /// </summary>
    public class StartupTests
    {
        [Fact]
        public void StartUpRestoresTheSavedPlanetIntoTheBufferBeforeTheMenu()
        {
            // A player who last stood on Hippo: the saved planet is in the prefs before the start.
            string prefs = TestGame.NewFolder();
            Application.persistentDataPath = prefs;
            PlayerPrefs.SetInt("CurrentPlanet", (int)LevelButton.PlanetType.Hippo);
            PlayerPrefs.Save();

            TestGame.Start(prefs: prefs);
            Assert.Equal(LevelButton.PlanetType.Hippo, BufferManager.GetVar<LevelButton.PlanetType>(Vars.CurPlanet));
            Assert.Equal((int)LevelButton.PlanetType.Hippo, BufferManager.GetVar<int>(Vars.CurPlanet));
            Assert.Single(Host.Log, "[scene] MainMenu");

            // A first launch stands on the default planet 1.
            TestGame.Start();
            Assert.Equal(LevelButton.PlanetType.Mars, BufferManager.GetVar<LevelButton.PlanetType>(Vars.CurPlanet));
        }
    }
}
