/*
 * Scene offer that leads to the home-ads scene, with an empty scene list and an interval of
 * float.MaxValue for every scene. ForceShowNextScene sets the force flag on the registered offer,
 * or registers a new forced one when none is found.
 */
using OBTAVEL;
using OBTAVEL.PopularityRating;
using UnityEngine;
using OBTAVEL.Audio;
using System.Collections.Generic;

namespace OBTAVEL.PopularNotify
{
    using OBTAVEL.ADS;
    using OBTAVEL.SceneManagement;

    [InitializeSceneOffer]
    public class HomeAdsOffer : HomeAdsBaseOffer
    {
        private readonly HashSet<string> home_ads_after_end = new HashSet<string>();

        /// <summary>
        /// The parameterless constructor starts the offer unforced.
        /// </summary>
        public HomeAdsOffer() : base(false) { }
        public HomeAdsOffer(bool is_force_show) : base( is_force_show ){}

        public override HashSet<string> ScenesList()
        {
            return home_ads_after_end;
        }

        public override string OfferScene()
        {
            return Scenes.HomeADSBox.ToString();
        }

        public override float Interval(string current_scene)
        {
            return float.MaxValue;
        }

        public static void ForceShowNextScene()
        {
            HomeAdsOffer offer = SceneLoaderBase.FindOffer<HomeAdsOffer>();
            if(offer == null)
                SceneLoaderBase.AddOffer(new HomeAdsOffer(true));
            else
                offer.is_force_show = true;
        }
    }
}
