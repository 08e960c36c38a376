// Stand-in for Prime31's TransitionKit (shader scene transitions): nothing is drawn; a transition
// prints what it runs and loads its scene when its duration is over.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Prime31.TransitionKit
{
    /// <summary>What every transition has: the build index to load (-1: none) and its length.</summary>
    public abstract class TransitionKitDelegate
    {
        public int nextScene = -1;
        public float duration = 0.5f;
    }

    public class TransitionKit : MonoBehaviour
    {
        static TransitionKit kit;
        TransitionKitDelegate running;
        float elapsed;

        /// <summary>The hidden component running transitions, made on first use and again when destroyed.</summary>
        public static TransitionKit instance
        {
            get
            {
                if (kit == null)
                {
                    GameObject go = new GameObject("[TransitionKit]");
                    DontDestroyOnLoad(go);
                    kit = go.AddComponent<TransitionKit>();
                }
                return kit;
            }
        }

        /// <summary>Starts the transition, unless one is still running.</summary>
        public void transitionWithDelegate(TransitionKitDelegate transition)
        {
            if (running != null)
            {
                return;
            }
            running = transition;
            elapsed = 0;
            string name = transition.GetType().Name.Replace("Transition", "");
            Host.Print("[transition] " + name + (transition.nextScene >= 0 ? " to scene " + transition.nextScene : ""));
        }

        void Update()
        {
            if (running == null)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= running.duration)
            {
                int scene = running.nextScene;
                running = null;
                if (scene >= 0)
                {
                    SceneManager.LoadScene(scene);
                }
            }
        }
    }

    /// <summary>
    /// The effect fields of this class and of the classes below are never read in this stub, while
    /// Prime31's TransitionKit uses them to shape its shader effect; here only nextScene and
    /// duration change anything.
    /// </summary>
    public class FadeTransition : TransitionKitDelegate
    {
        public float fadedDelay;
        public Color fadeToColor = Color.black;
    }

    public class VerticalSlicesTransition : TransitionKitDelegate
    {
        public int divisions = 5;
    }

    public class TriangleSlicesTransition : TransitionKitDelegate
    {
        public int divisions = 5;
    }

    public class BlurTransition : TransitionKitDelegate
    {
        public float blurMax;
    }

    public class SquaresTransition : TransitionKitDelegate
    {
        public Vector2 squareSize;
        public Color squareColor = Color.black;
        public float smoothness;
    }

    public class RippleTransition : TransitionKitDelegate
    {
        public float amplitude, speed;
    }

    public class FishEyeTransition : TransitionKitDelegate
    {
        public float size, zoom, colorSeparation;
    }

    public class DoorwayTransition : TransitionKitDelegate
    {
        public float perspective, depth;
        public bool runEffectInReverse;
    }

    public class WindTransition : TransitionKitDelegate
    {
        public float size, windVerticalSegments;
        public bool useCurvedWind;
    }
}
