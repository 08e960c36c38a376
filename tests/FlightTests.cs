/*
 * Drives the game from the map into the Flight scene and checks what happens there by stepping
 * time with Commands.Wait: steering, the obstacle count, coins and hits, scenery and the tutorial.
 * Every test starts with Fly, which opens the map with a given number of completed levels, picks a
 * level and presses PlayButton, then steps Host.Frame until the Flight scene is active. Results
 * are read from live objects found by name or type, from PlayerPrefs, and from Host.Log lines such
 * as the "[sound] play" lines that Count counts. Static events are subscribed for one test and
 * removed again before its final checks.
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
    /// The flight from the map to the level's game, and the scenery on the way.
    /// </summary>
    public class FlightTests
    {
        /// <summary>
        /// From the map, a level (by default 1, tubes on Mars) and its play button, to the start of
        /// the flight.
        /// </summary>
        static void Fly(int complete = 0, int level = 1)
        {
            // Taps "8" and then the level number before pressing PlayButton. The loop runs at most
            // 200 frames, so a scene change that never happens fails the assert below instead of
            // hanging the test.
            MapTests.OpenMap(complete);
            Commands.Tap("8");
            Commands.Tap(level.ToString());
            Commands.Click("PlayButton");
            for (int i = 0; i < 200 && SceneManager.GetActiveScene().name != "Flight"; i++)
                Host.Frame();
            Assert.Equal("Flight", SceneManager.GetActiveScene().name);
        }

        static Transform Rocket
        {
            get { return RocketController.Instance.rocket; }
        }

        /// <summary>
        /// Counts every log line that contains the text, so a sound printed twice counts 2.
        /// </summary>
        static int Count(string text)
        {
            return Host.Log.Count(l => l.Contains(text));
        }

        [Fact]
        public void AWholeFlightLandsOnTheLevelPlanet()
        {
            Fly();
            FlightController flight = FlightController.Instance;
            Sprite landing = MapScene.PlanetSprite(LevelButton.PlanetType.Mars);
            Transform ground = GameObject.Find("Ground").transform;
            float groundY = ground.position.y;
            int spawned = 0;
            // PassedObstacleEvent is static, so this handler is removed at the end of the test.
            // Otherwise it would keep counting during later tests.
            FlightController.CreatObstacleCallBack count = a => spawned++;
            FlightController.PassedObstacleEvent += count;

            Commands.Wait(1.2f);
            // At 1.2 s the engine loop has started exactly once and the stars are still fully
            // transparent, checked to 3 decimals.
            Assert.Equal(1, Count("[sound] play EngineExhaust loop"));
            Assert.Equal(0, flight.starsBG.color.a, 3);

            // Down at the bottom, obstacles coming, the tutorial for a beginner.
            Commands.Wait(5.5f);
            Assert.Equal(-3.5f, Rocket.position.y, 2);
            Assert.True(ground.position.y < groundY - 1);
            Assert.True(flight.fingerFlightTutorial.activeSelf);

            // Steering: sideways after the finger, tilted, never off the screen.
            Commands.Drag("Rocket", 6, -3.5f);
            Assert.True(Rocket.position.x > 1);
            Assert.True(Mathf.DeltaAngle(0, Rocket.eulerAngles.z) < -1);
            Commands.Drag("Rocket", 30, -3.5f);
            // A drag far past the edge (x = 30) clamps the rocket at half a unit inside the right
            // screen edge.
            Assert.Equal(GetScreen.right - 0.5f, Rocket.position.x, 2);
            Commands.Wait(4.5f);
            Assert.False(flight.fingerFlightTutorial.activeSelf);

            float stars = 0;
            // Up to 200 waits of 0.5 s, that is 100 s at most, while the Flight scene is still
            // active.
            for (int i = 0; i < 200 && SceneManager.GetActiveScene().name == "Flight"; i++)
            {
                foreach (FlightObstacle ob in flight.activeObstacleList.Concat(flight.allObstacleList))
                {
                    foreach (SpriteRenderer r in ob.GetComponentsInChildren<SpriteRenderer>(true))
                        Assert.NotSame(landing, r.sprite);
                    // One collider a planet, also after the obstacle came round again.
                    foreach (ObstaclePlanet p in ob.GetComponentsInChildren<ObstaclePlanet>(true))
                        Assert.Single(p.gameObject.GetComponents<PolygonCollider2D>());
                }
                // The scale's fill follows the passed obstacles out of 30; for example, after 15
                // it reads 0.5.
                Assert.Equal(spawned / 30f, Object.FindObjectOfType<FlightGameScale>().gameScale.fillAmount, 3);
                stars = Mathf.Max(stars, flight.starsBG.color.a);
                Commands.Wait(0.5f);
            }
            FlightController.PassedObstacleEvent -= count;
            // The flight ends after exactly 30 obstacles, the stars reached full alpha at some
            // point, and the game lands in the Tubes scene. CurrentPlanet holds Mars as an int,
            // and CurPlanet holds 1.
            Assert.Equal(30, spawned);
            Assert.Equal(1, stars, 2);
            Assert.Equal("Tubes", SceneManager.GetActiveScene().name);
            Assert.Equal((int)LevelButton.PlanetType.Mars, PlayerPrefs.GetInt("CurrentPlanet"));
            Assert.Equal(1, PlayerPrefs.GetInt("CurPlanet"));
        }

        [Fact]
        public void CoinsAddAndPlanetHitsTakeNeverBelowZero()
        {
            Fly();
            Commands.Wait(7);
            FlightObstacle ob = FlightController.Instance.activeObstacleList[0];
            Coin coin = ob.GetComponentInChildren<Coin>();
            // Placing the coin on the rocket collects it; one coin from an empty count gives 1.
            coin.transform.position = Rocket.position;
            Commands.Wait(0.1f);
            Assert.Equal(1, PlayerPrefs.GetInt("CoinsCount"));

            // Two planets at once: one hit, one sound.
            Transform[] planets = ob.GetComponentsInChildren<ObstaclePlanet>().Select(p => p.transform).ToArray();
            planets[0].position = Rocket.position;
            Commands.Wait(0.1f);
            planets[1].position = Rocket.position;
            Commands.Wait(0.1f);
            Assert.Equal(0, PlayerPrefs.GetInt("CoinsCount"));
            // The second planet touches within 0.1 s of the first, yet the count drops only once,
            // from 1 to 0, with one CanHit sound.
            Assert.Equal(1, Count("[sound] play CanHit"));

            // A later hit at no coins: its sound, still 0.
            planets[0].position += Vector3.right * 5;
            Commands.Wait(0.2f);
            planets[0].position = Rocket.position;
            Commands.Wait(0.1f);
            Assert.Equal(2, Count("[sound] play CanHit"));
            Assert.Equal(0, PlayerPrefs.GetInt("CoinsCount"));
            // The on-screen counter shows the same 0 as the stored count.
            Assert.Equal("0", Object.FindObjectOfType<CoinCounter>().GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void SceneryTurnsSparklesAndEffectsEnd()
        {
            Fly();
            Transform orbit = GameObject.Find("Orbit").transform;
            GameObject smoke = GameObject.Find("LaunchSmoke"), sparks = GameObject.Find("Sparks");
            StarExplosion star = Object.FindObjectOfType<StarExplosion>();
            Renderer space = GameObject.Find("Space").GetComponent<Renderer>();
            Assert.False(star.anim.enabled);
            // The Space background is exactly one screen wide, checked to 2 decimals.
            Assert.Equal(GetScreen.width, space.bounds.size.x, 2);

            Commands.Wait(3);
            // After 3 s the orbit has turned to about 30 degrees; the launch smoke is gone, and
            // the sparks still exist but are inactive.
            Assert.InRange(orbit.eulerAngles.z, 29, 31);
            Assert.True(smoke == null);
            Assert.True(sparks != null && !sparks.activeSelf);

            Commands.Wait(18);
            Assert.True(star.anim.enabled);
            Transform planet = FlightController.Instance.activeObstacleList[0].GetComponentInChildren<ObstaclePlanet>().transform;
            float angle = planet.eulerAngles.z;
            Commands.Wait(0.1f);
            // The first active obstacle's planet keeps turning between two frames 0.1 s apart.
            Assert.NotEqual(angle, planet.eulerAngles.z);
        }

        /// <summary>
        /// The scenery of a flight left before is gone: only this one's stars appear.
        /// </summary>
        [Fact]
        public void AFlightAgainAnimatesOnlyItsOwnScenery()
        {
            Fly();
            // A second Fly leaves the first flight behind, so any scenery left from it must not
            // raise StarsApear.
            Fly();
            int stars = 0;
            PlanetBG.StarsCallBack count = () => stars++;
            PlanetBG.StarsApear += count;
            Commands.Wait(9);
            PlanetBG.StarsApear -= count;
            Assert.Equal(1, stars);
        }

        [Fact]
        public void ObstaclesNeverShowTheLandingPlanetFromTheStart()
        {
            // Level 4 lands on Islands.
            Fly(complete: 3, level: 4);
            Sprite landing = MapScene.PlanetSprite(LevelButton.PlanetType.Islands);
            // The landing planet shows the Islands sprite, while no obstacle sprite, including
            // inactive ones, uses it.
            Assert.Same(landing, FlightController.Instance.landingPlanet.sprite);
            foreach (FlightObstacle ob in FlightController.Instance.allObstacleList)
                foreach (SpriteRenderer r in ob.GetComponentsInChildren<SpriteRenderer>(true))
                    Assert.NotSame(landing, r.sprite);
        }

        [Fact]
        public void TheTutorialStaysHiddenFromLevelFive()
        {
            // With 5 levels complete, obstacles are already active at 7 s but the finger tutorial
            // never shows.
            Fly(complete: 5);
            Commands.Wait(7);
            Assert.True(FlightController.Instance.activeObstacleList.Count > 0);
            Assert.False(FlightController.Instance.fingerFlightTutorial.activeSelf);
        }
    }
}
