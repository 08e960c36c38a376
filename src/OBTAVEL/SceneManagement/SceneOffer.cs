using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// What the loader does with an offer's answer.
    /// </summary>
    public enum OfferReply
    {
        Skip,   // not shown: the switch goes where it was asked
        Show,   // the offer scene loads instead; the asked-for scene stays the target
        GoOn    // on close: the switch goes on to the kept target
    }

    /// <summary>
    /// Each class so marked is created once at start-up and added to the loader's offers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeSceneOfferAttribute : Attribute
    {
    }

    /// <summary>
    /// Something the loader may show on a switch. An offer with an OfferScene shows that scene
    /// instead of the asked-for one when leaving a scene of its list, once Interval seconds have
    /// passed since last_show_time; one without runs its OnShow behind the fade of each switch
    /// it CanBeShown on.
    /// </summary>
    public abstract class SceneOffer
    {
        public float last_show_time;

        public abstract HashSet<string> ScenesList();

        public virtual string OfferScene()
        {
            return null;
        }

        public virtual float Interval(string current_scene)
        {
            return 0;
        }

        public virtual bool CanBeShown(string current_scene)
        {
            return ScenesList().Contains(current_scene) && Time.time - last_show_time >= Interval(current_scene);
        }

        public virtual OfferReply OnShow(string current_scene)
        {
            last_show_time = Time.time;
            return OfferReply.Show;
        }

        public virtual OfferReply OnClose()
        {
            return OfferReply.GoOn;
        }
    }
}
