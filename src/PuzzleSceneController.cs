/*
 * Runs a level as a series of puzzles. Awake fills a shuffled queue with the level profile's
 * puzzle types as ints. Start instantiates the first puzzle prefab and the planet background and
 * starts the music. Each completion animation event either destroys the current puzzle and loads
 * the next one from the queue or, once the queue is empty, finishes the level.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTAVEL;
using DG.Tweening;
using OBTAVEL.Audio;
using System.Linq;

public class PuzzleSceneController : MonoBehaviour {

    public List<GameObject> Puzzles;
    public List<GameObject> PlanetBGList;
    public GameObject currentPuzzle;
    public GameObject finalMenu;
    public GameObject menuButton;
    public LoadNextLevel leveLoader;
    
    List<int> puzzlesToplay = new List<int>();

    private void OnEnable()
    {
        CompletePuzzle.CompletePuzzleAnimationEvent += CheckForWin;
    }

    private void OnDestroy()
    {
        CompletePuzzle.CompletePuzzleAnimationEvent -= CheckForWin;
    }

    private void OnDisable() {
        CompletePuzzle.CompletePuzzleAnimationEvent -= CheckForWin;
    }

    private void CheckForWin() {
        // Loading removes entries up front. With 3 types, the queue holds 2, 1 and 0 after each
        // load, so the third completion wins.
        if (puzzlesToplay.Count == 0) {
            Win();
        } else {
            Destroy(currentPuzzle);
            LoadPuzzle();
        }
    }

    private void Win()
    {
        print("Winner");
        AudioController.PlaySound("Win", OBTAVEL.StreamGroup.FX, 1f, false);
        MapController.CompleteLevel(BufferManager.GetVar<LevelButton>(Vars.LevelProfile).levelNumber);
        finalMenu.transform.DOMove(Vector3.up * 2, 2f).SetEase(Ease.OutBack);
        leveLoader.Load();
        menuButton.SetActive(false);
    }

    void InitScene() {
        List<LevelButton.PuzzleTypes> puzzleTypesArray = BufferManager.GetVar<LevelButton>(Vars.LevelProfile).puzzleTypesArray.ToList();

        foreach (LevelButton.PuzzleTypes table in puzzleTypesArray)
        {
            puzzlesToplay.Add((int)table);
        }

        puzzlesToplay = Utils.Shuffle<int>(puzzlesToplay, true);
    }

    private void LoadPuzzle()
    {
        // Needs a non-empty queue. The prefab is matched by the enum value's name; with no match,
        // nothing is instantiated and currentPuzzle is left unchanged.
        string name = ((LevelButton.PuzzleTypes)(puzzlesToplay[0])).ToString();
        puzzlesToplay.RemoveAt(0);

        foreach (GameObject puzzle in Puzzles)
        {
            if (puzzle.name == name)
            {
                currentPuzzle = Instantiate(puzzle);
                currentPuzzle.name = puzzle.name;
                print(currentPuzzle.name);
                break;
            }
        }
    }

    private void LoadBG() {
        string name = BufferManager.GetVar<object>(Vars.NextPlanet).ToString();
        print("puzzle planetBG " + name);
        
        // There is no break here, so every background with a matching name is instantiated.
        foreach (GameObject bg in PlanetBGList)
        {
            if (bg.name == name)
            {
                Instantiate(bg);
            }
        }
    }

    /// <summary>
    /// Awake runs before Start, so the queue is filled before Start loads the first puzzle.
    /// </summary>
    private void Awake() {
        InitScene();
    }

    // Use this for initialization
    void Start () {
        LoadPuzzle();
        LoadBG();
        AudioControllerBase.PlayMusic("PuzzleMusic",1,true);
    }
}
