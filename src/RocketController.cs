/*
 * Drives the rocket through lift-off, player-steered flight and landing. A second after Awake it
 * lifts off toward upperPos. The PlanetBG.GoDown event then drops it to lowerPos, enables touch
 * control and raises OnObsticalsReady. While a touch is held, Update eases the rocket's x toward
 * the pointer, tilts it and clamps it to the screen sides. Obstacle hits slow it and play
 * throttled sounds, coins are passed on through CollectCoinEvent, and
 * FlightController.StartLanding turns it toward the landing planet, shrinks it there and switches
 * scene.
 */
using UnityEngine;
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.SceneManagement;

public class RocketController : MonoBehaviour
{
    public delegate void CallBack();
    public static event CallBack OnLiftOff;

    public delegate void ObsticalsReady();
    public static event ObsticalsReady OnObsticalsReady;

    public delegate void CoinCallBack(GameObject coin);
    public static event CoinCallBack CollectCoinEvent;

    public delegate void PlanetHitCallBack();
    public static event PlanetHitCallBack PlanetHitEvent;

    public static RocketController Instance;
    public Transform upperPos;
    public Transform lowerPos;
    public Transform rocket;
    public Animator fire;

    private Vector2 targetPosition;
    private bool isControlling;
    private bool isHitSoundBusy;
    private bool isControlAllowed;
    private bool isCollided;
    private Animator cameraAnimator;

    public float takeOffTime { get; set; }

    /// <summary>
    /// Lerp factor per frame: each Update covers 8% of the remaining distance, so from x = 0 toward
    /// a target at 5 the rocket moves to 0.4.
    /// </summary>
    private readonly float speed = 0.08f;
    private readonly float tiltAngle = 8;
    private readonly float tiltSpeed = 0.2f;
    private readonly float bordersOffset = 0.5f;
    private readonly float goDownSpeed = 1;
    private readonly float landingScale = 0.5f;
    private readonly float FireExhaustForceYscale = 2f;
    private readonly float fireForceTime = 1;
    /// <summary>
    /// Minimum gap in seconds between hit sounds; PlanetHitEvent is held to the same gap.
    /// </summary>
    private readonly float hitSoundFrequensy = 0.2f;

    void Awake()
    {
        Instance = this;

        cameraAnimator = Camera.main.GetComponent<Animator>();
        isControlAllowed = false;
        DOVirtual.DelayedCall(1, LiftOff);
    }

    private void LiftOff()
    {
        cameraAnimator.SetTrigger("StartShaking");
        fire.SetTrigger("LiftOff");
        // Stretches the exhaust to twice its height over fireForceTime while the rocket waits one
        // second before rising.
        fire.transform.DOScale(new Vector2(1, FireExhaustForceYscale), fireForceTime).SetEase(Ease.InSine);
        rocket.DOMove(upperPos.position, 4).SetEase(Ease.InSine).SetDelay(1).OnComplete(() =>
        {
            fire.SetTrigger("Fly");
        });

        if (OnLiftOff != null)
        {
            OnLiftOff();
        }

        AudioControllerBase.Play("EngineExhaust").Loop(true).Start();
        AudioController.PlaySound("LiftOff", OBTAVEL.StreamGroup.FX, 1f, false);
    }

    void Init(float time)
    {
        takeOffTime = time;
    }
    
    private void GoDownToScreenBottom()
    {
        // Kills running tweens without completing them, so an unfinished lift-off stops where it
        // is and its Fly trigger is not set.
        rocket.transform.DOKill(false);
        fire.transform.DOScale(Vector2.one, 1);
        rocket.transform.DOMoveY(lowerPos.position.y, goDownSpeed).OnComplete(() =>
        {
            // The touch handlers are attached only here, after the descent. Landing, OnDisable and
            // OnDestroy detach them.
            EasyTouch.On_TouchStart += On_TouchStart;
            EasyTouch.On_TouchUp += OnTouchUp;
            isControlAllowed = true;
            cameraAnimator.SetTrigger("StopShaking");
            if (OnObsticalsReady != null)
            {
                OnObsticalsReady();
            }
        }).SetEase(Ease.InQuad);
    }
    
    private void Landing()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        isControlling = false;
        FaceToLandingPlanet();

        fire.SetTrigger("NoSmoke");
        rocket.transform.DOScale(Vector2.zero, 5);
        // The scale and the move both last 5 s. When the move ends, the planet is changed, the
        // level number is saved as CurPlanet and the next scene is loaded.
        rocket.transform.DOMove(FlightController.Instance.LandingPlanetTarget.position, 5).SetEase(Ease.InSine).OnComplete(() =>
        {
            GameSettings.ChangePlanet();
            PlayerPrefs.SetInt("CurPlanet", BufferManager.GetVar<LevelButton>(Vars.LevelProfile).levelNumber);
            SceneLoader.SwitchToScene(BufferManager.GetVar<OBTAVEL.Scenes>(Vars.SceneToPlay));
        });
    }
    
    private void OnEnable()
    {
        PlanetBG.GoDown += GoDownToScreenBottom;
        FlightController.StartLanding += Landing;
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        PlanetBG.GoDown -= GoDownToScreenBottom;
        FlightController.StartLanding -= Landing;
    }

    private void OnDestroy()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        PlanetBG.GoDown -= GoDownToScreenBottom;
        FlightController.StartLanding -= Landing;
    }
        
    public void On_TouchStart(Gesture gesture)
    {
        isControlling = true;
    }

    public void OnTouchUp(Gesture gesture)
    {
        isControlling = false;
        if (isControlAllowed)
            rocket.DORotate(Vector3.zero, tiltSpeed).SetEase(Ease.OutSine);
    }

    private void HitSound()
    {
        if (!isHitSoundBusy)
        {
            isHitSoundBusy = true;
            // The int Range excludes 6, so one of CanHit1 to CanHit5 plays.
            AudioController.PlaySound("CanHit"+ Random.Range(1,6), OBTAVEL.StreamGroup.FX, 1f, false);
            DOVirtual.DelayedCall(hitSoundFrequensy, () => { isHitSoundBusy = false; });
        }
    }

    private void Translate()
    {
        targetPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // In free flight y is pulled back to lowerPos; while the rocket touches an obstacle, only
        // x follows the pointer.
        if (!isCollided)
        {
            rocket.position = Vector2.Lerp(rocket.position, new Vector2(targetPosition.x, lowerPos.position.y), speed);
        }
        else
        {
            rocket.position = Vector2.Lerp(rocket.position, new Vector2(targetPosition.x, rocket.position.y), speed); //slow down when collided
        }

        NormalizeToScreen();
    }

    /// <summary>
    /// Clamps x to the screen edges inset by bordersOffset, either at once or, when elapsed is
    /// true, by a 0.4 s tween. Below the bottom edge, y is eased toward lowerPos.
    /// </summary>
    private void NormalizeToScreen(bool elapsed = false) //normalize trajectory to screens width and lowerPos.normalizeToScreen if rocket below lowerNormalizeTimePosition
    {
        //width
        if (rocket.transform.position.x > GetScreen.right - bordersOffset) //right
        {
            if (elapsed)
                rocket.transform.DOMoveX(GetScreen.right - bordersOffset, 0.4f);
            else
                rocket.transform.position = new Vector3(GetScreen.right - bordersOffset, rocket.transform.position.y, rocket.transform.position.z);
        }
        else if (rocket.transform.position.x < GetScreen.left + bordersOffset)
        {
            if (elapsed)
                rocket.transform.DOMoveX(GetScreen.left + bordersOffset, 0.4f);
            else
                rocket.transform.position = new Vector3(GetScreen.left + bordersOffset, rocket.transform.position.y, rocket.transform.position.z);
        }

        //height
        if (rocket.transform.position.y < GetScreen.bottom - bordersOffset)
        {
            rocket.position = Vector2.Lerp(rocket.position, new Vector2(rocket.position.x, lowerPos.position.y), speed);
        }
    }

    private void Tilt()
    {
        // Uses the targetPosition set by Translate this frame, so Tilt must run after it. A
        // pointer 1 unit to the right gives -8 degrees.
        rocket.transform.eulerAngles = new Vector3(0, 0, -tiltAngle * (targetPosition.x - rocket.position.x));
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "planetObstacle")
        {
            isCollided = true;
            rocket.transform.DOKill(false);
            // Checked before HitSound sets the busy flag, so the event fires at the same throttled
            // rate as the sound.
            if(PlanetHitEvent != null && !isHitSoundBusy)
            {
                PlanetHitEvent();
            }
            HitSound();
        }
        else if (col.gameObject.tag == "coin")
        {
            if (CollectCoinEvent != null)
            {
                CollectCoinEvent(col.gameObject);
            }
        }
    }

    private void FaceToLandingPlanet() //face to landing planet
    {
        // Atan2 gives the planet's direction in degrees, and subtracting 90 points the local up
        // axis at it, so a planet straight above gives 0. This rotates the controller's own
        // transform, not rocket.
        var angle = Mathf.Atan2(FlightController.Instance.landingPlanet.transform.position.y - transform.position.y, FlightController.Instance.landingPlanet.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
        transform.DORotate(new Vector3(0f, 0f, angle - 90), 5, RotateMode.Fast);
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        isCollided = false;
        // Once contact ends, rotation and height ease back over 1 s and x is clamped with a tween.
        rocket.transform.DORotate(Vector3.zero, 1).SetEase(Ease.OutSine);
        rocket.transform.DOMoveY(lowerPos.position.y, 1).SetEase(Ease.OutSine);
        NormalizeToScreen(true);
    }
    private void Update()
    {
        if (isControlAllowed && isControlling)
        {
            Translate();
            Tilt();
        }
    }
}
