using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.SceneManagement;
using OBTAVEL;


public class TubePuzzleController : MonoBehaviour
{
    public bool ShowTarget;

    public delegate void RandomCallBack(bool elapsed = true);
    public delegate void TargetCallBack(bool elapsed = true);
    public delegate void DisactivateCallBack();
    public delegate void ActivateCallBack();
    public delegate void InitTubesCalBack(LevelButton profile);
    public static event RandomCallBack SetRandomTubesRotation;
    public static event TargetCallBack SetTargetTubesRotation;
    public static event DisactivateCallBack DisableTubes;
    public static event ActivateCallBack ActivateTubes;
    public static event InitTubesCalBack InitTubes;
    public delegate void WinCallback();
    public static event WinCallback WinEvent;

    public GameObject tubePrefab;
    public GameObject exitTtubePrefab;
    public GameObject exitElectricPrefab;
    public GameObject fingerTapTutorial;
    public GameObject menuButton;
    public SkeletonAnimation PetrolAnimBg;
    public SkeletonAnimation ElectricsAnimBg;

    public Transform top, bottom, left, right, center;
    public RectTransform finalMenu;
    public LoadNextLevel levelLoader;
    public Transform tubesGroup;
    public List<GameObject> PlanetsBGPrefabList;
    public List<Tube> allTubes = new List<Tube>();
    public List<Sprite> tubesSprites;
    public List<Sprite> electricCabelSprites;
    public PlanetBG planetBG;

    private float startX;
    private float startY;
    private float slotSize;
    
    private int completeTubesCount = 0;
    private float randomDelay = 1;

    readonly float showTargetDelay = 2f;
    readonly float activationDelay = 1f;

    public SkeletonAnimation bgAnim;

    public LevelButton profile;

    public static bool isTutorialShown = false;

    /// <summary>
    /// The order matters. Tubes are created and placed around the origin at scale 1, then the group
    /// is scaled and centred, and only then scrambled.
    /// </summary>
    void Start()
    {
        LoadProfile();
        LoadBgPlanet();
        SelectBgAnim();
        InstantiateTubes();
        LocateTubes();
        ScaleField();
        ActivatePuzzle();
        PlayAmbient();
        fingerTapTutorial.SetActive(false);
        // Recomputed on every Start: the hint shows until the stored CompleteLevel value reaches
        // maxTutorialLevel (5).
        isTutorialShown = (PlayerPrefs.GetInt("CompleteLevel") >= CustomUtils.maxTutorialLevel);

        InitTutorial();
    }

    void OnEnable()
    {
        Tube.OnRotate += OnTubeRotate;
    }

    void OnDisable()
    {
        Tube.OnRotate -= OnTubeRotate;
    }

    void OnDestroy()
    {
        Tube.OnRotate -= OnTubeRotate;
    }

    void InitTutorial()
    {
        fingerTapTutorial.SetActive(!isTutorialShown);
        
        if (!isTutorialShown)
        {
            // Requires at least one tube.
            fingerTapTutorial.transform.position = allTubes[UnityEngine.Random.Range(0, allTubes.Count)].transform.position;
            DOVirtual.DelayedCall(3f, () => { isTutorialShown = true; fingerTapTutorial.SetActive(false); });
        }
    }

    void PlayAmbient()
    {
        switch (profile.tubeType)
        {
            case LevelButton.TubeTypes.Electrics:
                OBTAVEL.Audio.AudioControllerBase.PlayMusic("ElectricMusic");
                break;
            case LevelButton.TubeTypes.Petrol:
                OBTAVEL.Audio.AudioControllerBase.PlayMusic("TubesMusic");
                break;

        }

    }

    void InstantiateTubes()
    {
        // The tubes are positioned in world space while the group sits at the origin at scale 1,
        // so later world and local positions match.
        tubesGroup.localScale = Vector3.one;
        tubesGroup.position = Vector2.zero;

        for (int i = 0; i < profile.height; i++)
        {
            for (int j = 0; j < profile.width; j++)
            {
                if (profile.GetSlotActive(i, j))
                {
                    allTubes.Add(Instantiate(tubePrefab).GetComponent<Tube>());
                    if (profile.tubeType == LevelButton.TubeTypes.Petrol)
                        allTubes[allTubes.Count - 1].Init(tubesSprites[(int)profile.GetSlot(i, j).tubeType], profile.GetSlot(i, j).tubeType, profile.GetSlot(i, j).orientation, profile.tubeType);
                    else
                        allTubes[allTubes.Count - 1].Init(electricCabelSprites[(int)profile.GetSlot(i, j).tubeType], profile.GetSlot(i, j).tubeType, profile.GetSlot(i, j).orientation, profile.tubeType);


                    allTubes[allTubes.Count - 1].transform.parent = tubesGroup;
                    allTubes[allTubes.Count - 1].name += allTubes.Count.ToString();
                }
            }
        }
        // Spacing is 98% of the first tube's width, so neighbouring pieces overlap slightly. This
        // throws if the level has no active slot.
        slotSize = allTubes[0].GetSize()* 0.98f;
    }

    void AnimateBG(){
        UtilsSpine.SetSpineAnimation(bgAnim, "animation", String.Empty, false );

        switch (profile.tubeType)
        {
            case LevelButton.TubeTypes.Electrics:
                AudioController.PlaySound("ElectricsBGMechanizm", StreamGroup.FX,1f);
                break;
            case LevelButton.TubeTypes.Petrol:
                AudioController.PlaySound("ElectricsBGMechanizm", StreamGroup.FX,1f);
                break;
        }
        
    }

    void SelectBgAnim()
    {
        switch (profile.tubeType)
        {
            case LevelButton.TubeTypes.Petrol:
                ElectricsAnimBg.gameObject.SetActive(false);
                PetrolAnimBg.gameObject.SetActive(true);
                bgAnim = PetrolAnimBg;
                break;
            case LevelButton.TubeTypes.Electrics:
                ElectricsAnimBg.gameObject.SetActive(true);
                PetrolAnimBg.gameObject.SetActive(false);
                bgAnim = ElectricsAnimBg;
                break;
            default:
                break;
        }
    }
    void ScaleField()
    {
        float fieldWidth = profile.width * slotSize;
        float fieldHeight = profile.height * slotSize;
        float scale;

        // Fits only the longer side between its markers. For example, a field 6 wide and 4 high
        // with markers 9 apart gets a scale of 1.5.
        if (fieldWidth >= fieldHeight)
            scale = (right.transform.position.x - left.transform.position.x) / fieldWidth;
        else
            scale = (top.transform.position.y - bottom.transform.position.y) / fieldHeight;

        tubesGroup.transform.localScale *= scale;
        // Tubes were centred on the group's origin, so zeroing the local position centres the
        // field on center.
        tubesGroup.transform.parent = center.transform;
        tubesGroup.transform.localPosition = Vector2.zero;
    }

    void LoadProfile()
    {
        profile = BufferManager.GetVar<LevelButton>(Vars.LevelProfile);
    }

    /// <summary>
    /// Walks the slots in the same row-major order as InstantiateTubes, so count lines each slot up
    /// with its tube.
    /// </summary>
    void LocateTubes()
    {
        if (CustomUtils.IsEven(profile.width))
        {
            // With a slotSize of 1, a width of 4 gives -1.5, so the columns sit at -1.5, -0.5, 0.5
            // and 1.5. A width of 3 gives columns at -1, 0 and 1.
            startX = -((profile.width * 0.5f) * slotSize) + (slotSize * 0.5f);
        }
        else
        {
            startX = -(Mathf.FloorToInt(profile.width * 0.5f) * slotSize);
        }

        if (CustomUtils.IsEven(profile.height))
        {
            startY = ((profile.height * 0.5f) * slotSize) - (slotSize * 0.5f);
        }
        else
        {
            startY = (Mathf.FloorToInt(profile.height * 0.5f) * slotSize);
        }

        int count = 0;
        for (int i = 0; i < profile.height; i++)
        {
            float tempX = startX;
            for (int j = 0; j < profile.width; j++)
            {
                if (profile.GetSlotActive(i, j))
                {
                    allTubes[count].transform.position = new Vector2(tempX, startY);
                    count++;
                    // If a slot is both finish and start, only the finish end piece is placed.
                    if (profile.GetSlot(i, j).isFinish)
                    {
                        SetExitTube(new Vector2(tempX, startY), profile.finishOrient);
                    }
                    else if (profile.GetSlot(i, j).isStart)
                    {
                        SetExitTube(new Vector2(tempX, startY), profile.startOrient);
                    }

                }
                // Inactive slots still advance x, so gaps in the layout are kept.
                tempX += slotSize;
            }
            startY -= slotSize;
        }

    }

    void ShowFinalMenu ()
	{
		AudioController.PlaySound("Win", StreamGroup.FX);
		finalMenu.transform.DOMove (Vector3.up * 2, 2).SetEase (Ease.OutBack);
	}

    void Win()
	{
        print("WINNER");
        MapController.CompleteLevel(profile.levelNumber);

        // Stops tap input and starts the bulb animators.
        if (DisableTubes != null) DisableTubes();

        AnimateBG();
        levelLoader.Load();

        DOVirtual.DelayedCall(1, ShowFinalMenu);

        menuButton.SetActive(false);
        
    }

    void CheckForWin()
    {
        // completeTubesCount is the sum of all tube reports. This can already hold right after the
        // scramble if every piece lands in place.
        if (completeTubesCount == allTubes.Count)
            Win();
    }

    void OnTubeRotate(int result)
    {
        completeTubesCount += result;
        CheckForWin();
    }

    void SetExitTube(Vector2 curPos, Tube.Positions targetOrient)
    {
        GameObject thisTube = null;
        switch (profile.tubeType)
        {
            case LevelButton.TubeTypes.Electrics:
                thisTube = Instantiate(exitElectricPrefab);
                break;
            case LevelButton.TubeTypes.Petrol:
                thisTube = Instantiate(exitTtubePrefab);
                break;
        }

        thisTube.transform.parent = tubesGroup;
        // The end piece is turned to the same orientation it is pushed toward, one slot outside
        // the grid.
        thisTube.transform.eulerAngles = Vector3.forward * Tube.PositionRotation[targetOrient];

        Vector2 pos = curPos;
        switch (targetOrient)
        {
            case Tube.Positions.Up:
                pos += Vector2.up * slotSize;
                break;
            case Tube.Positions.Right:
                pos += Vector2.right * slotSize;
                break;
            case Tube.Positions.Down:
                pos += Vector2.down * slotSize;
                break;
            case Tube.Positions.Left:
                pos += Vector2.left * slotSize;
                break;
        }
        thisTube.transform.position = pos;
        // Moves the piece slightly along local z, off the plane of the tubes.
        thisTube.transform.localPosition += Vector3.forward * 0.001f;

    }

    void ActivatePuzzle(){
        if (ShowTarget && SetTargetTubesRotation != null)
        {
            // Shows the solution first, then scrambles after showTargetDelay. Taps are enabled
            // immediately in both branches.
            SetTargetTubesRotation(elapsed: true);
            DOVirtual.DelayedCall(showTargetDelay, () =>
            {
                if (SetRandomTubesRotation != null)
                    SetRandomTubesRotation();
            });
        }
        else
        {
            if (SetRandomTubesRotation != null)
                SetRandomTubesRotation();
        }
        if (ActivateTubes != null)
            ActivateTubes();
    }

    void LoadBgPlanet()
    {
        // Spawns the first prefab whose name equals the stored value. If none matches, no planet
        // is shown.
        string planetName = BufferManager.GetVar<object>(Vars.NextPlanet).ToString();
        print("puzzle planetBG " + planetName);
        foreach (GameObject item in PlanetsBGPrefabList)
        {
            if (item.name == planetName)
            {
                Instantiate(item);
                return;
            }
        }
    }
}
