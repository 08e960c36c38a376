using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL.SceneManagement
{
    /// <summary>
    /// How a switch hides the scenes; the default is the plain fade.
    /// </summary>
    public enum TransitionMethod
    {
        Fade
    }

    /// <summary>
    /// A running switch (or simulated transition); done once the fade in has ended.
    /// </summary>
    public class TransitionHandler
    {
        public bool IsDone { get; internal set; }

        // The new scene (or the simulated action) is behind; only the fade in is left.
        internal bool is_shown;
    }

    /// <summary>
    /// Switches scenes by name: a fade out (a timed delay, nothing is drawn), the asynchronous
    /// load, a fade in. On the way the registered offers may show their scene instead.
    /// </summary>
    public class SceneLoaderBase
    {
        /// <summary>
        /// Seconds of each half of the fade when no duration is given.
        /// </summary>
        public const float default_fade_duration = 0.5f;

        /// <summary>
        /// The load's progress, 0 to 1.
        /// </summary>
        public static event Action<float> OnLoadProgressChange;

        private static readonly List<SceneOffer> offers = new List<SceneOffer>();
        private static SceneOffer open_offer;
        private static string target_scene;
        private static TransitionHandler running;
        private static Coroutine running_routine;
        private static TransitionRunner runner;

        // The scene the running switch loads (offers read it).
        internal static string loading_scene;

        public static string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }

        /// <summary>
        /// The scene last asked for (kept while an offer shows); the current one before any switch.
        /// </summary>
        public static string GetTargetSceneName()
        {
            return target_scene ?? GetCurrentSceneName();
        }

        public static void SetTargetScene(string scene)
        {
            target_scene = scene;
        }

        public static T FindOffer<T>() where T : SceneOffer
        {
            return (T)offers.Find(o => o is T);
        }

        public static void AddOffer(SceneOffer offer)
        {
            offers.Add(offer);
        }

        /// <summary>
        /// Fades out, loads the scene (or the scene of an offer that steps in), fades in. Until the
        /// scene is loaded, another call returns the running transition; during the fade in, it
        /// cuts that short.
        /// </summary>
        public static TransitionHandler SwitchToScene(string scene,
            TransitionMethod transition_type = default(TransitionMethod),
            float fade_duration = -1,
            LoadSceneMode scene_load_mode = LoadSceneMode.Single)
        {
            if (IsRunning())
                return running;

            string current = GetCurrentSceneName();
            loading_scene = PickScene(current, scene);
            TransitionHandler handler = new TransitionHandler();
            return Run(handler, Switch(handler, current, loading_scene, Duration(fade_duration), scene_load_mode));
        }

        /// <summary>
        /// The fade without a load: on_screen_obscured and on_transition run while the screen is
        /// hidden.
        /// </summary>
        public static TransitionHandler SimulateTransition(Action on_screen_obscured, Action on_transition,
            float override_duration)
        {
            if (IsRunning())
                return running;

            TransitionHandler handler = new TransitionHandler();
            return Run(handler, Simulate(handler, on_screen_obscured, on_transition, Duration(override_duration)));
        }

        //=========================================================================

        /// <summary>
        /// Leaving an offer's scene closes it; otherwise the first offer that shows replaces the
        /// asked-for scene, which stays the target.
        /// </summary>
        private static string PickScene(string current, string asked)
        {
            SceneOffer closing = open_offer;
            open_offer = null;
            if (closing != null && current == closing.OfferScene())
            {
                if (closing.OnClose() == OfferReply.GoOn)
                    return GetTargetSceneName();
                target_scene = asked;
                return asked;
            }

            target_scene = asked;
            foreach (SceneOffer offer in offers.ToArray())
            {
                if (offer.OfferScene() != null && offer.CanBeShown(current) && offer.OnShow(current) == OfferReply.Show)
                {
                    open_offer = offer;
                    return offer.OfferScene();
                }
            }
            return asked;
        }

        private static float Duration(float duration)
        {
            return duration < 0 ? default_fade_duration : duration;
        }

        private static bool IsRunning()
        {
            // A runner destroyed mid-way (a host reset) leaves nothing running.
            return running != null && !running.is_shown && runner != null;
        }

        private static TransitionHandler Run(TransitionHandler handler, IEnumerator routine)
        {
            if (running != null && !running.IsDone)
            {
                if (runner != null)
                    runner.StopCoroutine(running_routine);
                running.IsDone = true;
            }
            if (runner == null)
                runner = Hidden.Get<TransitionRunner>();
            running = handler;
            running_routine = runner.StartCoroutine(Finish(routine, handler));
            return handler;
        }

        private static IEnumerator Finish(IEnumerator routine, TransitionHandler handler)
        {
            yield return routine;
            handler.IsDone = true;
        }

        private static IEnumerator Switch(TransitionHandler handler, string from, string to, float duration,
            LoadSceneMode mode)
        {
            yield return new WaitForSeconds(duration);

            // Behind the fade: the offers without a scene of their own (interstitial, sleep).
            foreach (SceneOffer offer in offers.ToArray())
            {
                if (offer.OfferScene() == null && offer.CanBeShown(from))
                    offer.OnShow(from);
            }

            // The scene is let in once loaded to 90%, as the indicator shows full.
            RaiseProgress(0);
            AsyncOperation load = SceneManager.LoadSceneAsync(to, mode);
            if (load != null)
            {
                load.allowSceneActivation = false;
                while (load.progress < 0.9f)
                {
                    yield return null;
                    RaiseProgress(load.progress / 0.9f);
                }
                load.allowSceneActivation = true;
                yield return load;
            }
            handler.is_shown = true;

            yield return new WaitForSeconds(duration);
        }

        private static IEnumerator Simulate(TransitionHandler handler, Action on_screen_obscured, Action on_transition,
            float duration)
        {
            yield return new WaitForSeconds(duration);
            handler.is_shown = true;
            if (on_screen_obscured != null)
                on_screen_obscured();
            if (on_transition != null)
                on_transition();
            yield return new WaitForSeconds(duration);
        }

        private static void RaiseProgress(float progress)
        {
            if (OnLoadProgressChange != null)
                OnLoadProgressChange(Mathf.Clamp01(progress));
        }

        /// <summary>
        /// At start-up: a fresh loader, and one of each [InitializeSceneOffer] class added (again
        /// fresh when the host starts once more).
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void InitializeOffers()
        {
            offers.Clear();
            open_offer = null;
            target_scene = null;
            running = null;

            foreach (Type type in typeof(SceneLoaderBase).Assembly.GetTypes())
            {
                if (!type.IsAbstract && type.IsDefined(typeof(InitializeSceneOfferAttribute), false))
                    AddOffer((SceneOffer)Activator.CreateInstance(type));
            }
        }
    }

    /// <summary>
    /// Runs the transitions on the framework's kept object.
    /// </summary>
    internal class TransitionRunner : MonoBehaviour
    {
    }
}
