/*
 * Animates a planet launch backdrop: when the rocket raises its lift-off event, the children of
 * BGGroup slide down one after another and, later, the camera background starts fading to black.
 * OnEnable collects the background children and subscribes, and OnDisable unsubscribes, so
 * AnimateBG runs only while the object is enabled. The static GoDown and StarsApear events tell
 * other code when the scenery shift has ended and when the stars phase begins.
 */
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;
using UnityEngine;

public class PlanetBG : MonoBehaviour
{
    public delegate void CallBack();

    public delegate void StarsCallBack();

    private const Ease sceneryShiftEase = Ease.OutQuad;
    private const Ease risingGroupEase = Ease.InOutExpo;
    public static event StarsCallBack StarsApear;

    public static event CallBack GoDown;

    public float colorChangeSpeed = .3f;
    private readonly float LiftOffDelay = .3f;
    private readonly float StarsAppearDelay = 7f;
    public float takeOffTime = 4f;
    public float bgShiftTime = 4f;
    public float BgShiftAmount = 1f;
    public Color cameraBGColor;
    public Transform BGGroup;
    public Transform LaunchPlace;
    public Transform BGFinalPoint;
    public bool isTimeToChangeCameraColor;
    private RocketController player;
    private List<Transform> backGrounds;
    public LevelButton.PlanetType planet;

    private void OnEnable()
    {
        isTimeToChangeCameraColor = false;
        backGrounds = new List<Transform>();

        if (GameObject.Find("Player") != null)
        {
            player = GameObject.Find("Rocket").GetComponent<RocketController>();
            player.takeOffTime = takeOffTime;
            player.transform.position = LaunchPlace.position;
        }

        BGGroup.position = Vector3.forward;
        foreach (Transform child in BGGroup)
        {
            backGrounds.Add(child);
        }

        RocketController.OnLiftOff += AnimateBG;
    }

    private void OnDisable()
    {
        RocketController.OnLiftOff -= AnimateBG;
    }

    private void AnimateBG()
    {
        // Both timers start together at lift-off and run independently: the scenery starts moving
        // after 0.3 s and the stars phase begins at 7 s.
        DOVirtual.DelayedCall(LiftOffDelay, SceneryGoDown);
        DOVirtual.DelayedCall(StarsAppearDelay, StarsAppear);
    }

    private void Awake()
    {
        Camera.main.backgroundColor = cameraBGColor;
    }

    private void Update()
    {
        if (isTimeToChangeCameraColor)
        {
            // Lerping by deltaTime * colorChangeSpeed gives an exponential approach: at 60 fps and
            // a speed of 0.3, each frame closes 0.5% of the remaining gap, so the colour nears
            // black without a fixed end time.
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, Color.black,
                Time.deltaTime * colorChangeSpeed);
        }
    }

    private void SceneryGoDown()
    {
        var bgShiftStartTime = 9f;
        var bgDelay = 1f;

        var shiftStep = .8f;

        for (var i = 0; i < backGrounds.Count; i++)
        {
            var el = backGrounds[i];
            el.transform.DOLocalMoveY(BGFinalPoint.position.y, bgShiftStartTime).SetEase(sceneryShiftEase)
                .SetDelay(bgDelay);
            // Staggers the 9 s moves: the first layer starts after 1 s, the second after 1.8 s,
            // the third after 2.6 s, and so on.
            bgDelay += shiftStep;
        }

        // The target y is the group's current y, so nothing moves; the tween only waits
        // takeOffTime before raising GoDown.
        BGGroup.transform.DOMoveY(BGGroup.transform.position.y, takeOffTime).SetEase(risingGroupEase)
            .OnComplete(() =>
            {
                if (GoDown != null)
                {
                    GoDown();
                }
            });
    }

    private void StarsAppear()
    {
        isTimeToChangeCameraColor = true;

        if (StarsApear != null)
        {
            StarsApear();
        }
    }

    private static void LandingPoint()
    {
        if (GoDown != null)
        {
            GoDown();
        }
    }
}
