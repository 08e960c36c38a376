/*
 * Rate-me offer that opens RateMeScene. Its scene list holds the puzzle, associations, tubes and
 * encircle scenes, and its interval is 180 for every scene. The show check and the show and close
 * handlers only call the base versions, and construction sets the inherited last_show_time to 60.
 */
using OBTAVEL;
using OBTAVEL.PopularityRating;
using UnityEngine;
using OBTAVEL.Audio;
using System.Collections.Generic;

namespace RateMePlugin
{
    using OBTAVEL.SceneManagement;

    [InitializeSceneOffer]
    public class RateMeOffer : RataMeBaseOffer
    {
        private readonly HashSet<string> rate_me_after_end;

        public RateMeOffer()
        {
            rate_me_after_end = new HashSet<string> { Scenes.Puzzle, Scenes.Associations, Scenes.Tubes, Scenes.Encircle };
            last_show_time = 60;
        }

        public override HashSet<string> ScenesList()
        {
            return rate_me_after_end;
        }

        public override string OfferScene()
        {
            return Scenes.RateMeScene.ToString();
        }

        public override float Interval(string current_scene)
        {
            return 180;
        }

        public override bool CanBeShown(string current_scene)
        {
            return base.CanBeShown(current_scene);
        }

        public override OfferReply OnShow(string current_scene)
        {
            return base.OnShow(current_scene);
        }

        public override OfferReply OnClose()
        {
            return base.OnClose();
        }
    }
}
