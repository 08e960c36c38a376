using System.Collections.Generic;
using OBTAVEL.SceneManagement;
using UnityEngine;

namespace OBTAVEL.PopularityRating
{
    /// <summary>
    /// The rate-me scene, after the listed scenes.
    /// </summary>
    public abstract class RataMeBaseOffer : SceneOffer
    {
    }
}

namespace OBTAVEL.PurchaseDialogue
{
    /// <summary>
    /// The purchase dialogue, after the listed scenes.
    /// </summary>
    public abstract class PurchaseBaseOffer : SceneOffer
    {
    }
}

namespace OBTAVEL.PopularNotify
{
    /// <summary>
    /// The home ads box, after the listed scenes or, when forced, once after any scene.
    /// </summary>
    public abstract class HomeAdsBaseOffer : SceneOffer
    {
        public bool is_force_show;

        protected HomeAdsBaseOffer(bool is_force_show)
        {
            this.is_force_show = is_force_show;
        }

        public override bool CanBeShown(string current_scene)
        {
            return is_force_show || base.CanBeShown(current_scene);
        }

        public override OfferReply OnShow(string current_scene)
        {
            is_force_show = false;
            return base.OnShow(current_scene);
        }
    }
}

namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// An interstitial behind the fade of each switch while ads are on, unless the scene left
    /// or entered is listed.
    /// </summary>
    public abstract class InterstitialAdsBaseOffer : SceneOffer
    {
        public override bool CanBeShown(string current_scene)
        {
            HashSet<string> list = ScenesList();
            return !list.Contains(current_scene) && !list.Contains(SceneLoaderBase.loading_scene);
        }

        public override OfferReply OnShow(string current_scene)
        {
            ManagerGoogle.ShowInterstitial();
            return OfferReply.Skip;
        }
    }
}

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// The screen never sleeps on the listed scenes; elsewhere it sleeps as the system says.
    /// </summary>
    public abstract class SleeplessSceneBaseOffer : SceneOffer
    {
        public override bool CanBeShown(string current_scene)
        {
            return true;
        }

        public override OfferReply OnShow(string current_scene)
        {
            Screen.sleepTimeout = ScenesList().Contains(SceneLoaderBase.loading_scene)
                ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
            return OfferReply.Skip;
        }
    }
}
