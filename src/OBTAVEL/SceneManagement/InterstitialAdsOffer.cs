/*
 * Gives the interstitial offer its scene list: None, MainMenu, RateMeScene, PurchaseMeNew and
 * HomeADSBox. How that list is applied is left to InterstitialAdsBaseOffer.
 */
using OBTAVEL.ADS;
using System.Collections.Generic;
using OBTAVEL.ADS.Core;
using OBTAVEL.Audio;

namespace OBTAVEL.SceneManagement
{
    [InitializeSceneOffer]
    public class InterstitialAdsOffer : InterstitialAdsBaseOffer
    {
        private readonly HashSet<string> not_allowed_interstitial =
            new HashSet<string>
            {
                Scenes.None,
                Scenes.MainMenu,
                Scenes.RateMeScene,
                Scenes.PurchaseMeNew,
                Scenes.HomeADSBox,
            };

        public override HashSet<string> ScenesList()
        {
            return not_allowed_interstitial;
        }
    }
}
