/*
 * Runs the flight stage. A fixed pool of obstacles is built from the prefabs and reused as they
 * scroll down at a shared, slowly rising speed. RocketController.OnObsticalsReady releases the
 * first obstacle. After that, Update releases another each time the newest one is below the screen
 * top by more than two units. Each release raises PassedObstacleEvent with 1/30 to fill the gauge,
 * and FlightObstacle.OnObstacleReachScreenBottom hands obstacles back to the pool. After 30
 * releases, once no obstacle is active, StartLanding fires and the landing planet slides in.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FlightController : MonoBehaviour {
    public static FlightController Instance;
    /// <summary>
    /// Every FlightObstacle uses this as its fall speed in units per second. Because the field is
    /// static, it keeps its value across scene loads, so InitObstacles sets it to 4 each time.
    /// </summary>
    public static float ObstacleVelocity = 2;
    public List<GameObject> PlanetsBGList;
    public List<GameObject> ObstaclePrefabList;
    public List<Sprite> obstaclesSprites;
    public Sprite targetPlanetSprite;
    public SpriteRenderer landingPlanet;
    public SpriteRenderer starsBG;
    public List<FlightObstacle> allObstacleList;
    /// <summary>
    /// Holds the obstacles now scrolling, in release order, so the last element is always the
    /// newest.
    /// </summary>
    public List<FlightObstacle> activeObstacleList;
    public Transform obstacleSpawnerTransform;
    public Transform LandingPlanetTarget;
    public Transform RocketLandingTransform;
    private PlanetBG planet;
    private float gameScalePart;
    public delegate void CallBack ();
    public static event CallBack StartLanding;
    public delegate void CreatObstacleCallBack (float amount);
    public static event CreatObstacleCallBack PassedObstacleEvent;
    private readonly float obstacleStep = 2;
    /// <summary>
    /// Added to ObstacleVelocity for each second of scrolling, so after 20 seconds the speed is 1
    /// unit/s higher.
    /// </summary>
    private readonly float accelerationSpeed = 0.05f;
    private int maxObstacleCount=30;
    private int obstacleCount;
    public GameObject coinPrefab;
    private bool isObstaclesReady;
    public GameObject fingerFlightTutorial;
    private bool isTutorialShown;
    private void Awake () {
        Instance = this;
        InitPlanetBG ();
        fingerFlightTutorial.SetActive (false);
    }
    private void Start () {
        InitLandingPlanet ();
        InitObstacles ();
        PlanetBG.StarsApear += OnStarsAppear;
        OBTAVEL.Audio.AudioControllerBase.PlayMusic("FlightMusic",1,true);
        // Gives 1/30 ≈ 0.033 per release, so thirty releases sum to a full gauge.
        gameScalePart = 1f / maxObstacleCount;
        // The finger tutorial is skipped once the CompleteLevel pref reaches maxTutorialLevel (5).
        isTutorialShown = PlayerPrefs.GetInt("CompleteLevel") >= CustomUtils.maxTutorialLevel;
    }

    /// <summary>
    /// Runs on OnObsticalsReady. When the finger hint is shown, a DOTween delayed call hides it
    /// again after 5 seconds.
    /// </summary>
    private void InitTutorial()
    {
        fingerFlightTutorial.SetActive(!isTutorialShown);
        if (!isTutorialShown)
        {
            DOVirtual.DelayedCall(5, () =>
            {
                fingerFlightTutorial.SetActive(false);
            });
        }
    }

    private void InitObstacles () {
        foreach (GameObject go in ObstaclePrefabList) {
            allObstacleList.Add (Instantiate (go, obstacleSpawnerTransform.position, obstacleSpawnerTransform.rotation).GetComponent<FlightObstacle> ());
        }
        foreach (FlightObstacle a in allObstacleList) {
            // Init also runs UpdateSet, which gives the obstacle its sprites and deactivates it
            // until it is released.
            a.Init ();
        }
        ObstacleVelocity = 4;
    }
    private void InitLandingPlanet () {
        landingPlanet.sprite = OBTAVEL.BufferManager.GetVar<Sprite> (Vars.LandingPlanet);
        // Puts the rocket's landing point below the planet by 30% of the sprite's world height.
        // For example, a planet at y = 0 with height 4 gives y = -1.2.
        RocketLandingTransform.position = new Vector2 (landingPlanet.transform.position.x, landingPlanet.transform.position.y - landingPlanet.bounds.size.y * 0.3f);
        // The obstacles' UpdateSet calls draw from this list, so the landing planet's sprite never
        // appears on obstacles.
        var index = obstaclesSprites.IndexOf (landingPlanet.sprite);
        print ("planet index " + index);
        obstaclesSprites.Remove (landingPlanet.sprite);
    }

    private void AddNewObstacle () {
        if(obstacleCount<maxObstacleCount)
        {
        allObstacleList=OBTAVEL.Utils.Shuffle<FlightObstacle>(allObstacleList);
        allObstacleList[0].gameObject.SetActive (true);
        activeObstacleList.Add (allObstacleList[0]);
        allObstacleList.RemoveAt(0);
        obstacleCount++;
        if (PassedObstacleEvent != null) {
            PassedObstacleEvent (gameScalePart);
        }
        isObstaclesReady = true;
        } 
    }
    /// <summary>
    /// FlightObstacle has already hidden this obstacle, moved it to the spawner and reshuffled its
    /// look, so only the lists change here.
    /// </summary>
    private void RefreshObstacle (FlightObstacle ob) {
        activeObstacleList.Remove (ob);
        allObstacleList.Add(ob);
    }
    private void OnEnable () {
        starsBG.DOFade (0, 0);
        FlightObstacle.OnObstacleReachScreenBottom += RefreshObstacle;
        RocketController.OnObsticalsReady += AddNewObstacle;
            RocketController.OnObsticalsReady += InitTutorial;
    }
    private void OnDisable () {
        PlanetBG.StarsApear -= OnStarsAppear;
        FlightObstacle.OnObstacleReachScreenBottom -= RefreshObstacle;
    RocketController.OnObsticalsReady -= AddNewObstacle;
        RocketController.OnObsticalsReady -= InitTutorial;
            obstaclesSprites.Add(targetPlanetSprite);
    }
    private void OnDestroy () {
        PlanetBG.StarsApear -= OnStarsAppear;
        FlightObstacle.OnObstacleReachScreenBottom -= RefreshObstacle;
                RocketController.OnObsticalsReady -= InitTutorial;
    RocketController.OnObsticalsReady -= AddNewObstacle;
    }

    private void OnStarsAppear () {
        starsBG.DOFade (1, 7);
    }
    private void InitPlanetBG () {
        // The current planet enum's name selects the background prefab by GameObject name. Only
        // the first match is spawned, and none is spawned if no name matches.
        var curPlanet = OBTAVEL.BufferManager.GetVar<LevelButton.PlanetType> (Vars.CurPlanet).ToString ();
        for (int i = 0; i < PlanetsBGList.Count; i++) {
            if (PlanetsBGList[i].name == curPlanet) {
                Instantiate (PlanetsBGList[i]);
                break;
            }
        }
    }

    private void Update () {
        if (isObstaclesReady && activeObstacleList.Count > 0) {
            ObstacleVelocity += Time.deltaTime * accelerationSpeed;
            // Releases the next obstacle once the newest is more than 2 units below the top. With
            // top = 5, an obstacle at y = 2.9 gives 2.1 and triggers. One still above the top
            // fails the inner check.
            if (Mathf.Abs (OBTAVEL.GetScreen.top - activeObstacleList[activeObstacleList.Count - 1].transform.position.y) > obstacleStep) {
                if (activeObstacleList[activeObstacleList.Count - 1].transform.position.y < OBTAVEL.GetScreen.top) {
                    AddNewObstacle ();
                }
            }
        }
        // Landing needs all 30 obstacles released, none still active and at least one StartLanding
        // subscriber. Clearing isObstaclesReady makes it run only once.
        if (isObstaclesReady && activeObstacleList.Count == 0 && obstacleCount == maxObstacleCount && StartLanding != null) {
            isObstaclesReady = false;
            StartLanding ();
            landingPlanet.transform.DOMove (LandingPlanetTarget.position, 4).SetEase (Ease.OutCirc);
        }
    }
}
