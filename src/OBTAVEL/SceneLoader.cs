/*
 * Adds Scenes-enum wrappers around the base scene loader. It also adds an event that reports scene
 * changes as Scenes values, a transition that can show an interstitial, and banner overrides.
 */
using System;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace OBTAVEL

{

    public class SceneLoader : SceneLoaderBase
    {
        public delegate void OnSceneLoadedDelegate(Scenes from, Scenes to);

        private static OnSceneLoadedDelegate onSceneLoaded;

        [Obsolete("Better use SceneManager.activeSceneChanged event instead")]
        public static event OnSceneLoadedDelegate OnSceneLoaded
        {
            // The first subscriber hooks activeSceneChanged, and the last one to leave unhooks it.
            // As a result, the engine event is held only while anyone is listening.
            add
            {
                if (onSceneLoaded == null)
                    SceneManager.activeSceneChanged += SceneLoadedReady;
                onSceneLoaded += value;
            }
            remove
            {
                onSceneLoaded -= value;
                if (onSceneLoaded == null)
                    SceneManager.activeSceneChanged -= SceneLoadedReady;
            }
        }

        [Obsolete("Better use SceneManager.activeSceneChanged event instead")]
        private static void SceneLoadedReady(UnityEngine.SceneManagement.Scene last, UnityEngine.SceneManagement.Scene next)
        {
            if (onSceneLoaded != null)
                onSceneLoaded(Utils.ToEnum(last.name, Scenes.None), Utils.ToEnum(next.name, Scenes.None));
        }

        //=========================================================================

        public static Scenes GetCurrentScene()
        {
            return Utils.ToEnum(GetCurrentSceneName(), Scenes.None);
        }

        public static Scenes GetTargetScene()
        {
            return Utils.ToEnum(GetTargetSceneName(), Scenes.None);
        }

        public static void SetTargetScene(Scenes scene)
        {
            SetTargetScene(scene.ToString());
        }

        public static TransitionHandler SwitchToScene(Scenes target_scene,
            TransitionMethod transition_type = default(TransitionMethod),
            float fade_duration = -1,
            LoadSceneMode scene_load_mode = LoadSceneMode.Single)
        {
            // Switching to None logs an error and returns null, so callers must be ready for a
            // null handler.
            if (target_scene == Scenes.None)
            {
                Debug.LogError("SceneLoader: Switch to None scene is impossible!");
                return null;
            }

            return SwitchToScene(target_scene.ToString(), transition_type, fade_duration, scene_load_mode);
        }

        //=========================================================================

        public static TransitionHandler SimulateTransition(Action on_screen_obscured, bool show_ads = true, 
                float override_duration = -1)
        {
            // With show_ads set, ManagerGoogle.ShowInterstitial is passed as the extra action;
            // otherwise null is passed.
            return SimulateTransition(on_screen_obscured, (show_ads ? ManagerGoogle.ShowInterstitial : (Action) null), 
                override_duration);
        }

        //=========================================================================

        public static void OverrideBannerSettings(bool? visible = null,
            AdPosition pos = AdPosition.BOTTOM_CENTER, AdSize size = null)
        {
            SmallBannerLifecycle receiver = ServiceFade.FindReceiver<SmallBannerLifecycle>();
            // If no receiver is found, the override does nothing and reports nothing.
            if (receiver != null)
                receiver.OverrideSettings(visible, pos, size);
        }

        public static void OverrideNativeSettings(bool? visible = null,
            AdPosition pos = AdPosition.BOTTOM_CENTER, AdSize size = null)
        {
            NativeBannerLifecycle receiver = ServiceFade.FindReceiver<NativeBannerLifecycle>();
            if (receiver != null)
                receiver.OverrideSettings(visible, pos, size);
        }
    }
}
