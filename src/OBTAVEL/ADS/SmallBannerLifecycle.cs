/*
 * At static awake, registers a small-banner lifecycle with ServiceFade. The banner is hidden on
 * the listed scenes, and every other scene is left to the base rule.
 */
using System.Collections.Generic;

namespace OBTAVEL.ADS
{
    using ADS.Core;

    public class SmallBannerLifecycle : SmallBannerAdLifecycle
    {
        private readonly HashSet<string> not_allowed_scenes =
            new HashSet<string>
            {
                Scenes.MainMenu,
                Scenes.PurchaseMeNew,
                Scenes.RateMeScene,
                Scenes.HomeADSBox,
                Scenes.Puzzle,
                Scenes.Map
            };

        [AwakeStatic(false)]
        public static void StaticAwake()
        {
            AwakeStatic.Done(typeof(SmallBannerLifecycle));
            ServiceFade.AddReceiver(new SmallBannerLifecycle());
        }

        protected override bool IsVisibleOnScene(string scene_name)
        {
            // A listed scene hides the banner regardless of what the base class would decide.
            if (not_allowed_scenes.Contains(scene_name))
                return false;
            else
                return base.IsVisibleOnScene(scene_name);
        }
    }
}
