/*
 * Drives the game from its main menu through scene switches, simulated and shader transitions,
 * offer scenes, ad banners and store purchases. Each effect is checked through the active scene,
 * the scene loader's state and the lines gathered in Host.Log. Most tests start with Menu, which
 * lets half a second pass before any click. The level tests start through Level.Play instead. Log
 * checks count from a remembered index so that output from startup or earlier steps does not
 * change the result. Event handlers and paid store items are removed again in finally blocks, so
 * later tests start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.IAP;
using OBTAVEL.PopularNotify;
using OBTAVEL.PurchaseDialogue;
using OBTAVEL.SceneManagement;
using RateMePlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Scene switching, offers, ads and purchases, played from the MainMenu scene.
    /// </summary>
    public class SwitchingTests
    {
        /// <summary>
        /// Log line the ad layer writes each time an interstitial shows; the tests compare totals
        /// of it before and after switches.
        /// </summary>
        const string interstitial = "[ads] interstitial shown";

        /// <summary>
        /// Read fresh on every access, so the loading loop sees the switch on the first frame it
        /// happens.
        /// </summary>
        static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// Counts exact matches from index from onward; with from 0 it counts the whole log, so
        /// Count(x, 0) - Count(x, i) is the number of matches before index i.
        /// </summary>
        static int Count(string line, int from = 0)
        {
            return Host.Log.Skip(from).Count(l => l == line);
        }

        /// <summary>
        /// Starts the game and lets half a second pass so MainMenu is active and its buttons can be
        /// found by name.
        /// </summary>
        static void Menu()
        {
            TestGame.Start();
            Commands.Wait(0.5f);
        }

        [Fact]
        public void PlayFadesThenLoadsTheMapWhileTheIndicatorFills()
        {
            Menu();
            // The fill is sampled once per frame until the scene changes, so the list covers the
            // whole load from the click to the switch.
            Image bar = GameObject.Find("LoadingIndicator").GetComponent<Image>();
            List<float> fills = new List<float>();
            float start = Time.time;
            Commands.Click("Play");
            // The five-second cap keeps a stalled load from hanging the test; the scene assertion
            // after the loop then fails instead.
            while (Scene == "MainMenu" && Time.time < start + 5)
            {
                fills.Add(bar.fillAmount);
                Host.Frame();
            }
            Assert.Equal("Map", Scene);
            // Loading must take at least one fade, so the map cannot appear before the fade has
            // finished.
            Assert.True(Time.time - start >= SceneLoaderBase.default_fade_duration);
            // The indicator starts empty and ends full on the last menu frame, shows at least one
            // partial value in between, and never drops.
            Assert.Equal((0f, 1f), (fills.First(), fills.Last()));
            Assert.Contains(fills, f => f > 0 && f < 1);
            for (int i = 1; i < fills.Count; i++)
                Assert.True(fills[i] >= fills[i - 1]);
        }

        [Fact]
        public void SceneLoaderEnumFormsAndTheNoneMistake()
        {
            Menu();
            List<(Scenes, Scenes)> seen = new List<(Scenes, Scenes)>();
            // Records every (from, to) pair the loader reports; it is removed in finally so later
            // tests do not add to this list.
            SceneLoader.OnSceneLoadedDelegate note = (from, to) => seen.Add((from, to));
            SceneLoader.OnSceneLoaded += note;
            try
            {
                Assert.Equal(Scenes.MainMenu, SceneLoader.GetCurrentScene());
                // Switching to None starts no transition: the call returns null and logs an error.
                Assert.Null(SceneLoader.SwitchToScene(Scenes.None));
                Assert.Equal("ERROR: SceneLoader: Switch to None scene is impossible!", Host.Log.Last());

                TransitionHandler switching = SceneLoader.SwitchToScene(Scenes.HomeADSBox);
                // The target is set at once, well before the load finishes two seconds later.
                Assert.Equal(Scenes.HomeADSBox, SceneLoader.GetTargetScene());
                Commands.Wait(2);
                Assert.True(switching.IsDone);
                Assert.Equal(Scenes.HomeADSBox, SceneLoader.GetCurrentScene());
                // Exactly one load event, from the menu to HomeADSBox, so the refused None switch
                // raised none.
                Assert.Equal(new[] { (Scenes.MainMenu, Scenes.HomeADSBox) }, seen);

                // A name that matches no enum member maps to None, and a target set from the enum
                // can be read back by name through the base class.
                SceneLoader.SetTargetScene("Nowhere");
                Assert.Equal(Scenes.None, SceneLoader.GetTargetScene());
                SceneLoader.SetTargetScene(Scenes.Map);
                Assert.Equal("Map", SceneLoaderBase.GetTargetSceneName());
            }
            finally
            {
                SceneLoader.OnSceneLoaded -= note;
            }
        }

        [Fact]
        public void SimulatedTransitionRunsItsActionBehindTheFadeWithAnInterstitial()
        {
            Menu();
            bool ran = false;
            // The action does not run at once. It runs after one fade, while the screen is
            // covered, together with exactly one interstitial. The transition ends after the fade
            // back, still on MainMenu.
            TransitionHandler fade = SceneLoader.SimulateTransition(() => ran = true);
            Assert.False(ran);
            Commands.Wait(SceneLoaderBase.default_fade_duration + 0.1f);
            Assert.True(ran);
            Assert.Equal(1, Count(interstitial));
            Commands.Wait(SceneLoaderBase.default_fade_duration);
            Assert.True(fade.IsDone);
            Assert.Equal("MainMenu", Scene);
        }

        [Fact]
        public void InterstitialsShowOnSwitchesOutsideTheirList()
        {
            // Play(4) goes menu, map, then Tubes. With map as the index of the Map load line, the
            // difference of the two counts is the number of interstitials before it, which must be
            // zero.
            Level.Play(4);
            int map = Host.Log.IndexOf("[scene] Map");
            Assert.Equal(0, Count(interstitial, 0) - Count(interstitial, map));
            Assert.True(Count(interstitial, map) > 0);

            int count = Count(interstitial);
            // Tubes to Map adds exactly one interstitial, while Map to MainMenu adds none.
            SceneLoader.SwitchToScene(Scenes.Map);
            Level.WaitFor("Map");
            Assert.Equal(count + 1, Count(interstitial));
            SceneLoader.SwitchToScene(Scenes.MainMenu);
            Level.WaitFor("MainMenu");
            Assert.Equal(count + 1, Count(interstitial));
        }

        [Fact]
        public void RateMeShowsOnLeavingAMinigameEvery180SecondsThenGoesOn()
        {
            // Before 240 s (60 + 180) the switch out of Tubes goes straight on.
            Level.Play(4);
            SceneLoader.SwitchToScene(Scenes.Map);
            Level.WaitFor("Map");
            // Brings Time.time up to 240 s whatever the earlier steps took, so the next exit from
            // Tubes falls at the interval.
            Commands.Wait(240 - Time.time);
            SceneLoader.SwitchToScene(Scenes.Tubes);
            Level.WaitFor("Tubes");

            SceneLoader.SwitchToScene(Scenes.MainMenu);
            // Leaving the minigame now stops at RateMeScene, while the loader keeps MainMenu as
            // its target.
            Level.WaitFor("RateMeScene");
            Assert.Equal(Scenes.MainMenu, SceneLoader.GetTargetScene());
            // Its close button names the map; the switch goes on to the scene first asked for.
            Commands.Click("Close");
            Level.WaitFor("MainMenu");

            // A second Tubes round trip right afterwards shows no RateMeScene, so its load line
            // appears only once in the whole log.
            SceneLoader.SwitchToScene(Scenes.Tubes);
            Level.WaitFor("Tubes");
            SceneLoader.SwitchToScene(Scenes.Map);
            Level.WaitFor("Map");
            Assert.Single(Host.Log, "[scene] RateMeScene");
        }

        [Fact]
        public void ForcedHomeAdsShowsOnceOnTheNextSwitchThenGoesOn()
        {
            Menu();
            // Forces HomeADSBox onto the next switch only. The Play click lands there with Map
            // kept as the target, and Close continues to Map.
            HomeAdsOffer.ForceShowNextScene();
            Commands.Click("Play");
            Level.WaitFor("HomeADSBox");
            Assert.Equal(Scenes.Map, SceneLoader.GetTargetScene());
            Commands.Click("Close");
            Level.WaitFor("Map");
            SceneLoader.SwitchToScene(Scenes.MainMenu);
            Level.WaitFor("MainMenu");
            // The following switch to MainMenu skips the box, so it loaded exactly once.
            Assert.Single(Host.Log, "[scene] HomeADSBox");
        }

        [Fact]
        public void PurchaseAndSleeplessOffersAreRegisteredButShowNothing()
        {
            Menu();
            Assert.NotNull(SceneLoaderBase.FindOffer<PurchaseOffer>());
            Assert.NotNull(SceneLoaderBase.FindOffer<SleeplessSceneOffer>());
            Assert.NotNull(SceneLoaderBase.FindOffer<RateMeOffer>());
            // Set to never-sleep first, so the reset to the system setting after the map loads can
            // be seen.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Commands.Click("Play");
            Level.WaitFor("Map");
            Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
            Assert.DoesNotContain("[scene] PurchaseMeNew", Host.Log);
        }

        [Fact]
        public void BannerShowsOutsideItsListAndTheColliderFollowsIt()
        {
            Level.Play(4);
            // None on the menu and the map; Tubes shows it.
            int map = Host.Log.IndexOf("[scene] Map");
            // Only one banner line appears in the whole run, bottom centre at 320x50, and the next
            // check places it after the map's load line.
            Assert.Equal(new[] { "[ads] banner shown BOTTOM_CENTER 320x50" }, Host.Log.Where(l => l.StartsWith("[ads] banner")));
            Assert.True(Host.Log.IndexOf("[ads] banner shown BOTTOM_CENTER 320x50") > map);

            BoxCollider2D box = GameObject.Find("BannerCollider").GetComponent<BoxCollider2D>();
            Camera cam = Camera.main;
            // World units per screen pixel: the orthographic camera spans 2 * orthographicSize
            // units over Screen.height pixels, so size 5 on a 1000-pixel screen gives 0.01.
            float unit = 2 * cam.orthographicSize / Screen.height;
            Vector2 banner = ManagerGoogle.GetBannerSizeInPX() * unit;
            // The banner's pixel size is 320x50 scaled by dpi / 160, so at 320 dpi it is 640x100
            // pixels before conversion to units.
            Assert.Equal(new Vector2(320, 50) * Screen.dpi / 160 * unit, banner);
            // The collider is 20% of the banner height wider and taller than the banner (a 6.4x1
            // banner gives 6.6x1.2), centred half a banner above the camera's bottom edge.
            Vector2 size = new Vector2(banner.x + banner.y * 0.2f, banner.y * 1.2f);
            AssertBox(size, cam.transform.position.y - cam.orthographicSize + banner.y / 2, box);

            // Moving the banner to the top refreshes it at the same size and moves the collider to
            // half a banner below the top edge.
            SceneLoader.OverrideBannerSettings(null, AdPosition.TOP);
            Assert.Equal("[ads] banner refreshed TOP 320x50", Host.Log.Last());
            AssertBox(size, cam.transform.position.y + cam.orthographicSize - banner.y / 2, box);

            // Hiding the banner logs the hide and shrinks the collider to zero size.
            SceneLoader.OverrideBannerSettings(false);
            Assert.Equal("[ads] banner hidden", Host.Log.Last());
            Assert.Equal(Vector2.zero, box.size);

            int count = Host.Log.Count;
            // With the banner override off and the native override on, a switch to the map adds no
            // banner or native line.
            SceneLoader.OverrideNativeSettings(true);
            SceneLoader.SwitchToScene(Scenes.Map);
            Level.WaitFor("Map");
            Assert.DoesNotContain(Host.Log.Skip(count), l => l.StartsWith("[ads] banner") || l.StartsWith("[ads] native"));
        }

        /// <summary>
        /// Compares the collider's world bounds to three decimals: the given size, centred
        /// horizontally on the camera and at the given height.
        /// </summary>
        static void AssertBox(Vector2 size, float y, BoxCollider2D box)
        {
            Assert.Equal(size.x, box.bounds.size.x, 3);
            Assert.Equal(size.y, box.bounds.size.y, 3);
            Assert.Equal(Camera.main.transform.position.x, box.bounds.center.x, 3);
            Assert.Equal(y, box.bounds.center.y, 3);
        }

        [Fact]
        public void BillingLooksUpTheSettingsProducts()
        {
            Menu();
            // SKU_ADMOB maps to remove_ads as non-consumable and back again; an unknown SKU gives
            // Products.Empty, and nothing is owned at start.
            Assert.Equal(("remove_ads", ProductType.NonConsumable), (BillingManager.GetProductSku(Products.SKU_ADMOB),
                BillingManager.GetProductType(Products.SKU_ADMOB)));
            Assert.Equal("SKU_ADMOB", BillingManager.GetProperty(Products.SKU_ADMOB).product);
            Assert.Equal(Products.SKU_ADMOB, BillingManager.GetProduct("remove_ads"));
            Assert.Equal(Products.Empty, BillingManager.GetProduct("no_such_sku"));
            Assert.False(BillingManager.IsProductPurchased(Products.SKU_ADMOB));
        }

        [Fact]
        public void UnpaidRemoveAdsKeepsTheButtonAndTheAds()
        {
            Menu();
            // Unpaid, the store reports the purchase cancelled, the button and ads stay, and no
            // Restore button shows on the platform TestGame.Start uses by default.
            Commands.Click("RemoveAds");
            Assert.Equal("[store] purchase remove_ads: cancelled", Host.Log.Last());
            Assert.NotNull(GameObject.Find("RemoveAds"));
            Assert.True(ManagerGoogle.IsAdmobEnabled());
            Assert.Null(GameObject.Find("Restore"));
        }

        [Fact]
        public void PaidRemoveAdsHidesTheButtonAndTheAdsAlsoAfterARestart()
        {
            // Keeps the prefs TestGame.Start returns so the game can later restart on the same
            // saved state.
            string prefs = TestGame.Start();
            Commands.Wait(0.5f);
            // Turns the banner on so the purchase has a banner to hide.
            SceneLoader.OverrideBannerSettings(true);
            bool? ads = null;
            // Holds the last value OnAdsEnabled raised; null means it never fired.
            Action<bool> hear = on => ads = on;
            ManagerGoogle.OnAdsEnabled += hear;
            // Marks remove_ads as paid in the store so the next click succeeds; this is undone in
            // finally.
            Store.MarkPaid("remove_ads");
            try
            {
                Assert.NotNull(GameObject.Find("RemoveAdsLabel"));
                Commands.Click("RemoveAds");
                // The purchase raised OnAdsEnabled with false and removed the label, the banner
                // and the button, and billing now reports the product owned.
                Assert.True(ads == false);
                Assert.Null(GameObject.Find("RemoveAdsLabel"));
                Assert.Contains("[ads] banner hidden", Host.Log);
                Assert.Null(GameObject.Find("RemoveAds"));
                Assert.True(BillingManager.IsProductPurchased(Products.SKU_ADMOB));

                // After the purchase, neither a simulated transition nor a banner override adds an
                // ad line of any kind.
                int count = Host.Log.Count;
                SceneLoader.SimulateTransition(null);
                Commands.Wait(2);
                SceneLoader.OverrideBannerSettings(true);
                Assert.DoesNotContain(Host.Log.Skip(count), l => l.StartsWith("[ads]"));

                // A restart with the saved prefs still shows no button or label and keeps ads off,
                // so the purchase persists.
                TestGame.Start(prefs: prefs);
                Commands.Wait(0.5f);
                Assert.Null(GameObject.Find("RemoveAds"));
                Assert.Null(GameObject.Find("RemoveAdsLabel"));
                Assert.False(ManagerGoogle.IsAdmobEnabled());
            }
            finally
            {
                ManagerGoogle.OnAdsEnabled -= hear;
                Store.MarkPaid("remove_ads", false);
            }
        }

        [Fact]
        public void RestoreOnAnIPhoneGivesBackTheOwnedRemoveAds()
        {
            // Marked paid before start, so Restore on the iPhone platform finds remove_ads owned;
            // the button still shows until Restore runs.
            Store.MarkPaid("remove_ads");
            try
            {
                TestGame.Start(RuntimePlatform.IPhonePlayer);
                Commands.Wait(0.5f);
                Assert.NotNull(GameObject.Find("RemoveAds"));
                Commands.Click("Restore");
                Assert.Contains("[store] restore: remove_ads", Host.Log);
                Assert.False(ManagerGoogle.IsAdmobEnabled());
                Assert.Null(GameObject.Find("RemoveAds"));
            }
            finally
            {
                Store.MarkPaid("remove_ads", false);
            }
        }

        [Fact]
        public void MoreGamesOpensItsUrl()
        {
            Menu();
            Commands.Click("MoreGames");
            // The click logs the URL held in the button's own OpenURL component.
            Assert.Equal("[url] " + GameObject.Find("MoreGames").GetComponent<OpenURL>().URL, Host.Log.Last());
        }

        [Fact]
        public void ShaderTransitionsLoadTheirSceneAfterTheirLength()
        {
            Menu();
            int target = 0;
            // Plays every effect in turn, switching between build indexes 0 and 5 from wherever
            // the previous effect left off.
            foreach (ShaderTransitions.SceneToSceneEffects effect in Enum.GetValues(typeof(ShaderTransitions.SceneToSceneEffects)))
            {
                int count = Host.Log.Count;
                int from = SceneManager.GetActiveScene().buildIndex;
                target = from == 0 ? 5 : 0;
                ShaderTransitions.StartTransition(target, 1f, effect);
                // Default does nothing: no log line is added within 1.5 s, and the next effect
                // starts from the same scene.
                if (effect == ShaderTransitions.SceneToSceneEffects.Default)
                {
                    Commands.Wait(1.5f);
                    Assert.Equal(count, Host.Log.Count);
                    continue;
                }
                // Maps the effect name to the logged transition name, dropping size and style
                // words and merging variants; DoorwayReversed, for example, becomes Doorway.
                string name = effect.ToString().Replace("Dooraway", "Doorway").Replace("DoorwayReversed", "Doorway")
                    .Replace("Big", "").Replace("Little", "").Replace("Alt", "").Replace("Curved", "").Replace("Ripples", "Ripple");
                Assert.Equal("[transition] " + name + " to scene " + target, Host.Log[count]);
                // Fade and the slices keep their own length (0.5 s); the others take the one given.
                bool own = effect <= ShaderTransitions.SceneToSceneEffects.TriangleSlices;
                // Checks 0.1 s before the expected end and 0.1 s after it: 0.4 and 0.6 s for a 0.5
                // s effect, 0.9 and 1.1 s for the given 1 s.
                Commands.Wait(own ? 0.4f : 0.9f);
                Assert.Equal(from, SceneManager.GetActiveScene().buildIndex);
                Commands.Wait(0.2f);
                Assert.Equal(target, SceneManager.GetActiveScene().buildIndex);
            }
        }
    }
}
