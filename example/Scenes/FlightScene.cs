/*
 * Builds the flight scene. First come the background layers at increasing depth, scenery and
 * effects, and the rocket under "Player". Then a FlightController gets its fields: a
 * launch-background prefab and an obstacle sprite for each planet type, six obstacle prefabs, a
 * coin prefab, and the transforms it uses as spawn, target and landing points. The progress bar
 * and the coin counter are UI objects near the top of the 10-unit-high view, whose top edge is at
 * y 5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The flight from the current planet to the chosen level's planet: the launch background of
    /// each planet, the rocket, the obstacle pool with its coins, the progress bar and the coin
    /// counter, and some scenery on the way.
    /// </summary>
    public static class FlightScene
    {
        public static void Build()
        {
            Camera camera = Make.Camera();
            // The camera gets its own Animator.
            camera.gameObject.AddComponent<Animator>();

            GameObject space = Make.SpriteObj("Space", null, 0, 0, Make.Sprite("Space", 10, 20));
            // With the camera at z -10 looking toward +z, space at z 20 and the stars at z 15 lie
            // behind everything at z 0, with space furthest back.
            space.transform.position = new Vector3(0, 0, 20);
            space.AddComponent<ScaleToScreenSize>();
            SpriteRenderer stars = Make.SpriteObj("Stars", null, 0, 0, Make.Sprite("Stars", 18, 10)).GetComponent<SpriteRenderer>();
            stars.transform.position = new Vector3(0, 0, 15);

            GameObject orbit = Make.Obj("Orbit", null, 6, 3);
            orbit.AddComponent<OrbitRotator>().speed = 10;
            // The moon sits 1.5 units from the orbit centre at (6, 3), so it circles that point as
            // the orbit object turns.
            Make.SpriteObj("Moon", orbit.transform, 1.5f, 0, Make.Sprite("Moon", 0.6f, 0.6f));
            Star(-6, 4);
            Star(5, -1);
            Effect("LaunchSmoke", 0, -4, 2, false);
            Effect("Sparks", 0, -4, 1, true);

            Rocket();

            FlightController flight = Make.Obj("FlightController").AddComponent<FlightController>();
            flight.PlanetsBGList = new List<GameObject>();
            flight.obstaclesSprites = new List<Sprite>();
            // Enum.GetValues returns the values in order of their underlying numbers, so both
            // lists are filled in the same order and share one index per planet type.
            foreach (LevelButton.PlanetType planet in Enum.GetValues(typeof(LevelButton.PlanetType)))
            {
                flight.PlanetsBGList.Add(PlanetBackground(planet));
                // This is the same cached sprite asset the map uses for that planet, not a new
                // one.
                flight.obstaclesSprites.Add(MapScene.PlanetSprite(planet));
            }
            flight.ObstaclePrefabList = new List<GameObject>
            {
                Obstacle(1, -5, 2, -1.5f, 5), Obstacle(2, -2, 5, 1.5f, -5), Obstacle(3, -6, 6, 0, 3),
                Obstacle(4, -4, 4, 0, -7), Obstacle(5, 3, 7, -2, 5), Obstacle(6, -7, -3, -5, 1)
            };
            flight.coinPrefab = Coin();
            // Both obstacle lists start empty.
            flight.allObstacleList = new List<FlightObstacle>();
            flight.activeObstacleList = new List<FlightObstacle>();
            // The landing planet starts with no sprite, 14 units up, scaled by 1.6.
            flight.landingPlanet = Make.SpriteObj("LandingPlanet", null, 0, 14, null).GetComponent<SpriteRenderer>();
            flight.landingPlanet.transform.localScale = Vector3.one * 1.6f;
            flight.starsBG = stars;
            // Obstacles spawn at y 7, above the view's top edge of 5; the landing target is at y
            // 3.
            flight.obstacleSpawnerTransform = Make.Obj("ObstacleSpawner", null, 0, 7).transform;
            flight.LandingPlanetTarget = Make.Obj("LandingPlanetTarget", null, 0, 3).transform;
            flight.RocketLandingTransform = Make.Obj("RocketLanding").transform;
            flight.fingerFlightTutorial = Make.SpriteObj("FingerTutorial", null, 0, -2, Make.Sprite("Finger", 1, 1));

            GameScale();
            Coins();
        }

        /// <summary>
        /// "Player" holds "Rocket" (PlanetBG places the rocket on its launch place when both are
        /// there); the rocket carries its fire.
        /// </summary>
        static void Rocket()
        {
            GameObject player = Make.Obj("Player");
            // The rocket sits at local y -3 under Player, the same height as every background's
            // LaunchPlace.
            GameObject rocket = Make.SpriteObj("Rocket", player.transform, 0, -3, Make.Sprite("Rocket", 0.8f, 1.6f));
            rocket.AddComponent<BoxCollider2D>();
            rocket.AddComponent<Rigidbody2D>();
            RocketController controller = rocket.AddComponent<RocketController>();
            controller.rocket = rocket.transform;
            // The fire is 1.2 below the rocket's centre, just under the bottom edge of its
            // 1.6-high sprite (half height 0.8).
            controller.fire = Make.Obj("Fire", rocket.transform, 0, -1.2f).AddComponent<Animator>();
            // Neither bound is parented, so they sit at world y 1 and y -3.5, and the rocket
            // starts between them at -3.
            controller.upperPos = Make.Obj("UpperPos", null, 0, 1).transform;
            controller.lowerPos = Make.Obj("LowerPos", null, 0, -3.5f).transform;
        }

        /// <summary>
        /// A planet's launch place: its layers slide down to BGFinalPoint after lift-off.
        /// </summary>
        static GameObject PlanetBackground(LevelButton.PlanetType planet)
        {
            GameObject go = Make.Obj(planet.ToString());
            PlanetBG bg = go.AddComponent<PlanetBG>();
            bg.planet = planet;
            // Every planet gets the same light blue camera colour.
            bg.cameraBGColor = new Color(0.4f, 0.7f, 1f, 1f);
            bg.BGGroup = Make.Obj("BGGroup", go.transform).transform;
            // Layer sprites are named by the planet plus the layer, so each planet's sky, hills
            // and ground are separate assets.
            Make.SpriteObj("Sky", bg.BGGroup, 0, 2, Make.Sprite(planet + "Sky", 18, 6));
            Make.SpriteObj("Hills", bg.BGGroup, 0, -2, Make.Sprite(planet + "Hills", 18, 3));
            Make.SpriteObj("Ground", bg.BGGroup, 0, -4, Make.Sprite(planet + "Ground", 18, 2));
            bg.LaunchPlace = Make.Obj("LaunchPlace", go.transform, 0, -3).transform;
            // The final point lies 12 units below the root, far under the ground at y -4.
            bg.BGFinalPoint = Make.Obj("BGFinalPoint", go.transform, 0, -12).transform;
            return Make.Prefab(go);
        }

        /// <summary>
        /// An obstacle group: two planets (FlightObstacle gives them sprites) and two coin places
        /// in the gaps.
        /// </summary>
        static GameObject Obstacle(int number, float x1, float x2, float coin1, float coin2)
        {
            GameObject go = Make.Obj("Obstacle" + number);
            go.AddComponent<FlightObstacle>();
            // The two planets are tagged "planetObstacle"; the second sits one unit higher than
            // the first.
            Make.Obj("Planet", go.transform, x1, 0).AddComponent<ObstaclePlanet>().gameObject.tag = "planetObstacle";
            Make.Obj("Planet", go.transform, x2, 1).AddComponent<ObstaclePlanet>().gameObject.tag = "planetObstacle";
            // Coin places carry only the "coin" tag, a name and a position, while the coin prefab
            // below has the sprite, collider and Coin script.
            Make.Obj("CoinPlace", go.transform, coin1, 0.5f).tag = "coin";
            Make.Obj("CoinPlace", go.transform, coin2, -0.5f).tag = "coin";
            return Make.Prefab(go);
        }

        static GameObject Coin()
        {
            GameObject go = Make.SpriteObj("Coin", null, 0, 0, Make.Sprite("Coin", 0.6f, 0.6f));
            go.tag = "coin";
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<Coin>();
            return Make.Prefab(go);
        }

        static void GameScale()
        {
            // At y 4.5, half a unit under the top edge of a view that is 10 units high.
            GameObject go = Make.UI("GameScale", null, 0, 4.5f);
            FlightGameScale scale = go.AddComponent<FlightGameScale>();
            scale.rect = go.GetComponent<RectTransform>();
            scale.gameScale = Make.UI("Bar", go.transform).AddComponent<Image>();
            // The target-planet icon sits 3 units right of the bar's centre.
            scale.targetPlanet = Make.UI("TargetPlanet", go.transform, 3, 0).AddComponent<Image>();
        }

        static void Coins()
        {
            // The counter sits near the top left, at x -7 and y 4.5.
            GameObject go = Make.UI("CoinCounter", null, -7, 4.5f);
            go.AddComponent<Text>();
            Animation anim = go.AddComponent<Animation>();
            // Each clip lasts half a second and is registered under its own name.
            anim.AddClip(new AnimationClip("CoinCount+", 0.5f), "CoinCount+");
            anim.AddClip(new AnimationClip("CoinCount-", 0.5f), "CoinCount-");
            go.AddComponent<CoinCounter>();
        }

        static void Star(float x, float y)
        {
            GameObject go = Make.SpriteObj("StarExplosion", null, x, y, Make.Sprite("Star", 0.5f, 0.5f));
            // StarExplosion drives the Animator on its own object.
            go.AddComponent<StarExplosion>().anim = go.AddComponent<Animator>();
        }

        static void Effect(string name, float x, float y, float duration, bool onlyDeactivate)
        {
            GameObject go = Make.Obj(name, null, x, y);
            go.AddComponent<ParticleSystem>().duration = duration;
            // LaunchSmoke is built with OnlyDeactivate false and Sparks with true.
            go.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
        }
    }
}
