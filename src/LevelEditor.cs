using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;

[System.Serializable]
public class TubeEditorButton
{
    public bool active;
    public bool isStart;
    public bool isFinish;
    public Tube.Positions orientation;
    public LevelButton.TubeItemType tubeType;
}

/// <summary>
/// A map button for one level. It also holds the level editor's tube grid and settings.
/// </summary>
[System.Serializable]
public class LevelButton : MonoBehaviour
{
    public delegate void CallBack(LevelButton button);

    public enum AssociationTypes
    {
        Electrics,
        Petrol
    }

    public enum GameTypes
    {
        /// <summary>
        /// The values must match the scene enum, since gameType is cast straight to Scenes to pick
        /// the scene to load.
        /// </summary>
        Puzzle = 8,
        Associations = 9,
        Tubes = 10,
        Encircle = 11,
        AlienAttack = 12
    }

    public enum PlanetType
    {
        Earth,
        Mars,
        /// <summary>
        /// Value 2 is unused, so Red is 3 and the later members follow from 4. Saved ints depend on
        /// these values.
        /// </summary>
        Red = 3,
        Hippo,
        Islands,
        Flowers,
        Bumpy,
        Stones,
        MarsBlue,
        BumpyBlue
    }

    public enum PuzzleTypes
    {
        Rocket,
        Satelite,
        MoonWalker,
        Antena,
        BlueShuttle,
        WhiteShuttle,
        Astronaut,
        Teleskop,
        NLO,
        NLOpink,
        Robot
    }

    public enum TubeItemType
    {
        Straight,
        Curve,
        Side,
        Cross,
        Plug
    }

    public enum TubeTypes
    {
        Electrics,
        Petrol
    }

    private Animator animator;

    private BoxCollider2D thisCollider;

    private GameObject flag, levelLock;

    /// <summary>
    /// Shared by every button. It is set by any touch-up and cleared after each click handler runs,
    /// so a click is accepted only in the same touch-up pass.
    /// </summary>
    public static bool isTouched;

    public static int curPlanetNumber;

    /// <summary>
    ///     Height of game field in spaces
    /// </summary>
    [HideInInspector] public int height;

    /// <summary>
    ///     Line renderer for connecting levls on map
    /// </summary>
    [HideInInspector] public DottedLineRenderer line;

    /// <summary>
    ///     Width of game field in spaces
    /// </summary>
    [HideInInspector] public int width;

    [HideInInspector] public int tubesCount;
    [HideInInspector] public int encircleCount;

    /// <summary>
    ///     Orientation of start tube. Up, Down, Left, Right
    /// </summary>
    [HideInInspector] public Tube.Positions startOrient;

    /// <summary>
    ///     Orientation of finish tube. Up, Down, Left, Right
    /// </summary>
    [HideInInspector] public Tube.Positions finishOrient;


    ///<summary>
    ///     Level number
    /// </summary>
    [HideInInspector] public int levelNumber;

    ///<summary>
    ///     Check for show in the level complete window
    /// </summary>
    [HideInInspector] public bool isUnlocked;

    ///<summary>
    ///     Check for show in the level complete window
    /// </summary>
    [HideInInspector] public bool isComplete;

    /// <summary>
    ///     Landing planet sprite
    /// </summary>
    [HideInInspector] public Sprite landingPlanetSprite;


    ///<summary>
    ///     Planet sprite color
    /// </summary>
    [HideInInspector] public Color planetColor;

    [HideInInspector] public Color planetSkyColor;

    ///<summary>
    ///     Type of game that will be loaded on this level
    /// </summary>
    [HideInInspector] public GameTypes gameType;

    [HideInInspector] public PuzzleTypes[] puzzleTypesArray;

    ///<summary>
    ///     Type of tubes that will be used for game.
    ///     If game type is not tubes it doesnt have any sense
    /// </summary>
    [HideInInspector] public TubeTypes tubeType;

    ///<summary>
    ///     Type of tubes that will be used for associetions game.
    ///     If game type is not associetions it doesnt have any sense
    /// </summary>
    [HideInInspector] public AssociationTypes associationsType;

    ///<summary>
    ///     which graphics will be used
    /// </summary>
    [HideInInspector] public int gameGraphics;

    ///<summary>
    ///     Type of planet on map button
    /// </summary>
    [HideInInspector] public PlanetType planetType;

    [HideInInspector] public int puzzleCount;

    /// <summary>
    ///     Array of buttons on editor map.
    ///     Used to percrate map and spawn tubes
    /// </summary>
    [HideInInspector] public TubeEditorButton[] _slots;

    /// <summary>
    /// Rotation order used by the rotate methods. The last entry wraps to the first, for example
    /// Left becomes Up.
    /// </summary>
    [HideInInspector] public readonly List<Tube.Positions> positionsSequence = new List<Tube.Positions>
        {
            Tube.Positions.Up,
            Tube.Positions.Right,
            Tube.Positions.Down,
            Tube.Positions.Left
        };

    /// <summary>
    /// Tube-type cycle order. Plug comes first, so Cross wraps to Plug.
    /// </summary>
    [HideInInspector] public readonly List<TubeItemType> tubeItemSequence = new List<TubeItemType>
        {
            TubeItemType.Plug,
            TubeItemType.Straight,
            TubeItemType.Curve,
            TubeItemType.Side,
            TubeItemType.Cross
        };

    /// <summary>
    ///     Max lenth of map array
    ///     height and width connnot be greater that maxSize
    /// </summary>
    [HideInInspector] public static int maxSize = 6;

    public LevelButton()
    {
        // Defaults to white so new levels are not tinted.
        planetColor = Color.white;
        planetSkyColor = Color.white;
    }

    private void Start()
    {
        // The object name must be the level number, or int.Parse throws. With CompleteLevel at 4,
        // levels 1 to 5 are unlocked and 1 to 4 are complete.
        levelNumber = int.Parse(name);
        isUnlocked = int.Parse(name) <= PlayerPrefs.GetInt("CompleteLevel") + 1;
        isComplete = int.Parse(name) <= PlayerPrefs.GetInt("CompleteLevel");
        foreach (Transform child in transform)
            if (child.tag == "flag")
            {
                flag = child.gameObject;
                flag.SetActive(curPlanetNumber == levelNumber);
            }
            else if (child.tag == "lock")
            {
                levelLock = child.gameObject;
                levelLock.SetActive(!isUnlocked);
            }

        landingPlanetSprite = GetPlanetSprite();
    }

    private void Awake()
    {
        line = GetComponent<DottedLineRenderer>();
        thisCollider = GetComponent<BoxCollider2D>();
    }

    private void OnEnable()
    {
        // Registered before OnButtonClick, so the click handler sees this touch-up's isTouched.
        EasyTouch.On_TouchUp += SetTouch;
        EasyTouch.On_TouchUp += OnButtonClick;
        InitAnimator();
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchUp -= OnButtonClick;
        EasyTouch.On_TouchUp -= SetTouch;
    }

    private void OnDestroy()
    {
        EasyTouch.On_TouchUp -= OnButtonClick;
        EasyTouch.On_TouchUp -= SetTouch;
    }

    public static event CallBack OnLevelButtonClick;


    private void SetTouch(Gesture gesture)
    {
        isTouched = true;
    }

    /// <summary>
    ///     Initializes array of map slot objects
    ///     Need to be done in editor to generate editor field
    /// </summary>
    public void InitSlots()
    {
        // Builds the array only when it is empty, so existing layouts are kept. The entries start
        // out null until Unity's serializer fills them in.
        if (_slots == null || _slots.Length == 0)
        {
            Debug.Log("init Slots");
            _slots = new TubeEditorButton[maxSize * maxSize];
        }
    }

    public void InitPuzzlesList()
    {
        if (puzzleTypesArray == null || puzzleTypesArray.Length == 0)
        {
            puzzleTypesArray = new PuzzleTypes[puzzleCount];
        }
        else
        {
            // Resizing keeps the first min(old,new) entries. For example, going from 5 to 3 keeps
            // 3, and going from 3 to 5 adds 2 Rocket entries.
            if (puzzleTypesArray.Length != puzzleCount)
            {
                var temp = new PuzzleTypes[puzzleCount];
                for (var i = 0; i < Mathf.Min(puzzleTypesArray.Length, puzzleCount); i++)
                    temp[i] = puzzleTypesArray[i];
                puzzleTypesArray = temp;
            }
        }
    }

    /// <summary>
    ///     Gets map [x,y] slot
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public TubeEditorButton GetSlot(int x, int y)
    {
        return _slots[x * maxSize + y];
    }

    /// <summary>
    ///     Gets slot in linear array of map
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public TubeEditorButton GetSlot(int i)
    {
        return _slots[i];
    }

    /// <summary>
    ///     Rotates tube in [x,y] space
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void RotateSlot(int x, int y)
    {
        // An orientation missing from the sequence gives IndexOf -1, which moves it to Up.
        var roatedPositions = positionsSequence.IndexOf(_slots[x * maxSize + y].orientation);
        if (roatedPositions == positionsSequence.Count - 1)
            _slots[x * maxSize + y].orientation = positionsSequence[0];
        else
            _slots[x * maxSize + y].orientation = positionsSequence[roatedPositions + 1];
    }

    /// <summary>
    ///     Sets start of tube to [x,y]
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void SetStart(int x, int y)
    {
        // Clears every slot first so only one start exists.
        for (var i = 0; i < _slots.Length; i++) _slots[i].isStart = false;
        _slots[x * maxSize + y].isStart = true;
    }

    /// <summary>
    ///     Sets finish of tube to [x,y]
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void SetFinish(int x, int y)
    {
        // Only one finish exists at a time.
        for (var i = 0; i < _slots.Length; i++) _slots[i].isFinish = false;
        _slots[x * maxSize + y].isFinish = true;
    }

    /// <summary>
    ///     Rotate finish orientation
    /// </summary>
    public void SetFinishOrientation()
    {
        var roatedPositions = positionsSequence.IndexOf(finishOrient);

        if (roatedPositions == positionsSequence.Count - 1)
            finishOrient = positionsSequence[0];
        else
            finishOrient = positionsSequence[roatedPositions + 1];
    }

    /// <summary>
    ///     Rotate start orientation
    /// </summary>
    public void SetStartOrientation()
    {
        var roatedPositions = positionsSequence.IndexOf(startOrient);
        if (roatedPositions == positionsSequence.Count - 1)
            startOrient = positionsSequence[0];
        else
            startOrient = positionsSequence[roatedPositions + 1];
    }

    /// <summary>
    ///     Generates random playg field
    /// </summary>
    public void RandomizeField()
    {
        // The builder's constructor does the work, and the result is not kept.
        new PlumberFieldBuilder(height, width, this);
    }

    /// <summary>
    ///     Rotates tube type in [x,y] space
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void ChangeTube(int x, int y)
    {
        var roatedTypes = tubeItemSequence.IndexOf(_slots[x * maxSize + y].tubeType);
        if (roatedTypes == tubeItemSequence.Count - 1)
            _slots[x * maxSize + y].tubeType = tubeItemSequence[0];
        else
            _slots[x * maxSize + y].tubeType = tubeItemSequence[roatedTypes + 1];
    }

    /// <summary>
    ///     Activates or deactivates [x,y] space
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void ToggleTube(int x, int y)
    {
        _slots[x * maxSize + y].active = !_slots[x * maxSize + y].active;
    }

    /// <summary>
    ///     Returns a string of [x,y] spase
    ///     needed for creation file
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public string GetSlotTextureString(int x, int y)
    {
        // Cross has no orientation suffix. Other tubes give names such as "CurveLeft".
        if (_slots[x * maxSize + y].tubeType == TubeItemType.Cross)
            return _slots[x * maxSize + y].tubeType.ToString();
        return _slots[x * maxSize + y].tubeType + _slots[x * maxSize + y].orientation.ToString();
    }

    public bool GetSlotActive(int x, int y)
    {
        return _slots[x * maxSize + y].active;
    }

    public bool GetSlotActive(int i)
    {
        return _slots[i].active;
    }

    public void SetSlotActive(int x, int y, bool value)
    {
        _slots[x * maxSize + y].active = value;
    }

    public void ResetSlots()
    {
        // Resets the whole 6x6 grid no matter what the current width and height are.
        for (var y = 0; y < maxSize; y++)
            for (var x = 0; x < maxSize; x++)
            {
                _slots[x * maxSize + y].active = true;

                _slots[x * maxSize + y].tubeType = TubeItemType.Straight;
                _slots[x * maxSize + y].orientation = Tube.Positions.Up;

                _slots[x * maxSize + y].isStart = false;
                _slots[x * maxSize + y].isFinish = false;
            }

        width = maxSize;
        height = maxSize;
    }

    /// <summary>
    ///     Count if need tubesCount
    /// </summary>
    public void CountTubes()
    {
        tubesCount = 0;
        foreach (var slot in _slots)
            if (slot.active)
                tubesCount++;
    }

    /// <summary>
    ///     Sets animstor pramentrs
    /// </summary>
    private void InitAnimator()
    {
        animator = GetComponentInChildren<Animator>();
        // Random.Range(0.3,1) cannot return 0, so the loop runs once.
        do
        {
            animator.speed = Random.Range(0.3f, 1.0f);
        } while (animator.speed == 0);
    }

    public Sprite GetPlanetSprite()
    {
        foreach (Transform child in transform)
            if (child.name == "image")
                return child.GetComponent<SpriteRenderer>().sprite;

        return null;
    }

    public void OnButtonClick(Gesture gesture)
    {
        if (!MapController.Instance.isLevelSelected)
        {
            if (isUnlocked)
            {
                // Three checks must pass: the touch belongs to this button, a touch-up was
                // recorded in this pass, and the point falls inside the collider.
                if (gesture.pickedObject == gameObject && isTouched)
                {
                    if (thisCollider.OverlapPoint(gesture.GetTouchToWorldPoint(gesture.position)))
                    {
                        BufferManager.SetVar(Vars.NextPlanet, planetType);
                        // Relies on GameTypes values matching the Scenes enum.
                        BufferManager.SetVar(Vars.SceneToPlay, (Scenes) gameType);
                        BufferManager.SetVar(Vars.LandingPlanet, landingPlanetSprite);
                        BufferManager.SetVar(Vars.LevelProfile, this);

                        if (OnLevelButtonClick != null)
                            OnLevelButtonClick(this);

                        print("map pos " + MapController.Instance.map.position.y);
                        print("button pos " + GetComponent<RectTransform>().anchoredPosition.y);
                    }
                }
            }
        }

        // Runs on every touch-up, so isTouched never carries over to the next gesture.
        isTouched = false;
    }
}
