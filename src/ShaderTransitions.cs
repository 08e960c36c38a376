/*
 * Starts a scene change through TransitionKit by turning a chosen effect into one configured
 * transition object and passing it to the kit's shared instance. The single method switches on the
 * effect, builds a fresh transition with the target scene index and fixed look settings, then
 * hands it to transitionWithDelegate. Nothing is stored between calls, so each call starts from
 * the same settings, except where a random division count is drawn.
 */
using UnityEngine;
using Prime31.TransitionKit;

public static class ShaderTransitions
{
    /// <summary>
    /// Several entries share one transition class and differ only in settings. BigSquares and
    /// LittleSquares both use SquaresTransition, FishEye and FishEyeAlt both use FishEyeTransition,
    /// Dooraway and DoorwayReversed both use DoorwayTransition, and Wind and WindCurved both use
    /// WindTransition.
    /// </summary>
    public enum SceneToSceneEffects
    {
        Default, Fade, VerticalSlices, TriangleSlices, Blur, BigSquares, LittleSquares, Ripples, FishEye, FishEyeAlt, Dooraway, DoorwayReversed, Wind, WindCurved
    };

    /// <summary>
    /// target is passed unchanged as nextScene. transition_duration reaches only the cases that set
    /// duration, so Fade, VerticalSlices and TriangleSlices run for whatever duration their own
    /// classes use.
    /// </summary>
    public static void StartTransition(int target, float transition_duration, SceneToSceneEffects effect)
    {
        // Default has no case here, so passing it matches nothing in the switch and no transition
        // is started.
        switch (effect)
        {
            case SceneToSceneEffects.Fade:
                FadeTransition fadeTransition = new FadeTransition()
                {
                    nextScene = target,
					fadedDelay = 0.2f,
                    fadeToColor = Color.black
                };
                TransitionKit.instance.transitionWithDelegate(fadeTransition);
                break;
            // Random.Range with int arguments excludes the upper bound, so each call draws a slice
            // count from 3 to 19; a draw of 7 gives seven slices.
            case SceneToSceneEffects.VerticalSlices:
                VerticalSlicesTransition verticalSlicesTransition = new VerticalSlicesTransition()
                {
                    nextScene = target,
                    divisions = Random.Range( 3, 20 ),
                };
                TransitionKit.instance.transitionWithDelegate(verticalSlicesTransition);
                break;

            // The same exclusive upper bound gives 2 to 9 triangle divisions, drawn anew on each
            // call.
            case SceneToSceneEffects.TriangleSlices:
                TriangleSlicesTransition triangleTransition = new TriangleSlicesTransition()
                {
                    nextScene = target,
                    divisions = Random.Range( 2, 10 )
                };
                TransitionKit.instance.transitionWithDelegate(triangleTransition);
                break;

            case SceneToSceneEffects.Blur:
                BlurTransition blurTransition = new BlurTransition()
                {
                    nextScene = target,
                    duration = transition_duration,
                    blurMax = 0.01f
                };
                TransitionKit.instance.transitionWithDelegate(blurTransition);
                break;

            // BigSquares and LittleSquares differ only in squareSize and smoothness, plus a yellow
            // squareColor for LittleSquares; BigSquares keeps the class's own squareColor.
            case SceneToSceneEffects.BigSquares:
                SquaresTransition bigSquaresTransition = new SquaresTransition()
                {
                    nextScene = target,
                    duration = transition_duration,
                    squareSize = new Vector2( 5, 4 ),
                    smoothness = 0
                };
                TransitionKit.instance.transitionWithDelegate(bigSquaresTransition);
                break;

            case SceneToSceneEffects.LittleSquares:
                SquaresTransition littleSquaresTransition = new SquaresTransition()
                {
                    nextScene = target,
                    duration = transition_duration,
                    squareSize = new Vector2( 64, 45 ),
                    squareColor = Color.yellow,
                    smoothness = 0.1f
                };
                TransitionKit.instance.transitionWithDelegate(littleSquaresTransition);
                break;

            case SceneToSceneEffects.Ripples:
                RippleTransition rippleTransition = new RippleTransition()
                {
                    nextScene = target,
                    duration = transition_duration,
                    amplitude = 1500,
                    speed = 20
                };
                TransitionKit.instance.transitionWithDelegate(rippleTransition);
                break;

            case SceneToSceneEffects.FishEye:
                FishEyeTransition fishEyeTransition = new FishEyeTransition()
                {
                    nextScene = target,
                    duration = transition_duration,
                    size = 0.08f,
                    zoom = 10f,
                    colorSeparation = 3
                };
                TransitionKit.instance.transitionWithDelegate(fishEyeTransition);
                    break;
            // Compared with FishEye's size 0.08, zoom 10 and colorSeparation 3, this variant uses
            // a larger size, a tenfold zoom and far less color separation.
            case SceneToSceneEffects.FishEyeAlt:
                FishEyeTransition fishEyeTransitionAlt = new FishEyeTransition()
                {
                    nextScene = target,
                    duration = transition_duration,
                    size = 0.2f,
                    zoom = 100f,
                    colorSeparation = 0.1f
                };
                TransitionKit.instance.transitionWithDelegate(fishEyeTransitionAlt);
                    break;

                    case SceneToSceneEffects.Dooraway:
                            DoorwayTransition dooraway = new DoorwayTransition()
                            {
                                nextScene = target,
                                duration = transition_duration,
                                perspective = 1.5f,
                                depth = 3f,
                                runEffectInReverse = false
                            };
                            TransitionKit.instance.transitionWithDelegate(dooraway);
                    break;

                    // Unlike Dooraway, this case sets no depth, so DoorwayTransition's own depth
                    // value applies, and it uses a smaller perspective with runEffectInReverse set
                    // to true.
                    case SceneToSceneEffects.DoorwayReversed:
                            DoorwayTransition doorwayReversed = new DoorwayTransition()
                            {
                                nextScene = target,
                                duration = transition_duration,
                                perspective = 1.1f,
                                runEffectInReverse = true
                            };
                            TransitionKit.instance.transitionWithDelegate(doorwayReversed);
                    break;
                    
                    case SceneToSceneEffects.Wind:
                            WindTransition wind = new WindTransition()
                            {
                                nextScene = target,
                                duration = transition_duration,
                                size = 0.3f
                            };
                            TransitionKit.instance.transitionWithDelegate(wind);
                    break;

                    // WindCurved keeps Wind's size of 0.3 but also sets useCurvedWind and
                    // windVerticalSegments, which Wind leaves at the class's own values.
                    case SceneToSceneEffects.WindCurved:
                            WindTransition windCurved = new WindTransition()
                            {
                                useCurvedWind = true,
                                nextScene = target,
                                duration = transition_duration,
                                size = 0.3f,
                                windVerticalSegments = 300f
                            };
                            TransitionKit.instance.transitionWithDelegate(windCurved);
                    break;
             }

    }
}
