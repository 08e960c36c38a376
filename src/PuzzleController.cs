/*
 * Sets up a drag-and-drop puzzle and tracks its completion. At Start it collects the children of
 * the placeholder, visible-slot and piece groups, parents piece i under placeholder i, shuffles
 * the pieces, and gives the first pieces the visible slots while the rest queue in hiddenPieces.
 * Each piece then plays a tween chain that ends at the visible group, with its collider enabled if
 * it has a slot or its scale set to zero if it is hidden. Every piece completion bumps a counter,
 * tests for the win and reveals a hidden piece through showNextItem.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTAVEL;
using DG.Tweening;
using System;

public partial class PuzzleController : MonoBehaviour {

    public delegate void CompleteCallBack();
    public static event CompleteCallBack CompletePuzzleEvent;

    public delegate void PauseCallBack();
    public static event PauseCallBack Pause;

    public delegate void ResumeCallBack();
    public static event ResumeCallBack Resume;

    public GameObject piecesGroup;
    public GameObject placeholdersGroup; // to random pieces
    public GameObject showedPlaceholdersGroup; // alwayes showed
    public GameObject completePuzzle;
    public GameObject puzzle;
    public Spine.Unity.SkeletonAnimation animatedPuzzle;
    public Animation thisAnimator;
    public Transform frame;
    public Transform BG;

    public List<Transform> placeholders { get; set; }
    public List<Transform> showedPlaceholders { get; set; }

    public AudioClip soundNameStart;
    public AudioClip soundNameFinish;

    int nextItemIndex = 0;
    public int completedPieces { get; set; }
    public List<PuzzleItemController> pieces { get; set; }
    public List<PuzzleItemController> hiddenPieces { get; set; }

    /// <summary>
    /// Raises the static Pause event, which reaches every subscribed handler, including each
    /// enabled piece.
    /// </summary>
    public void pause()
    {
        if (Pause != null)
        {
            Pause();
        }
    }

    private void OnEnable()
    {
        PuzzleItemController.PuzzleItemCompleteEvent += CompletePuzzleItem;
    }

    private void OnDisable()
    {
        PuzzleItemController.PuzzleItemCompleteEvent -= CompletePuzzleItem;
    }

    private void OnDestroy()
    {
        PuzzleItemController.PuzzleItemCompleteEvent -= CompletePuzzleItem;
    }

    /// <summary>
    /// The win check runs before a hidden piece is revealed. Random.Range with ints excludes the
    /// upper bound, so the sound is one of Constructions1 to Constructions3.
    /// </summary>
    private void CompletePuzzleItem(PuzzleItemController item)
    {
        completedPieces++;
        checkForWin();

        AudioController.PlaySound("Constructions" + UnityEngine.Random.Range(1, 4), OBTAVEL.StreamGroup.FX, 1f, false);

        if (hiddenPieces.Count > 0) {
            showNextItem(item);
        }
    }

    private void Start() {
        completedPieces = 0;

        pieces = new List<PuzzleItemController>();
        placeholders = new List<Transform>();
        showedPlaceholders = new List<Transform>();
        hiddenPieces = new List<PuzzleItemController>();

        completePuzzle.SetActive(false);

        foreach (Transform placeholder in placeholdersGroup.transform)
        {
            placeholders.Add(placeholder);
        }

        foreach (Transform placeholder in showedPlaceholdersGroup.transform)
        {
            showedPlaceholders.Add(placeholder);
        }

        foreach (Transform piece in piecesGroup.transform)
        {
            pieces.Add(piece.GetComponent<PuzzleItemController>());
        }

        // Needs at least as many placeholders as pieces. Each piece is offset 0.01 further along z
        // than the one before, so piece 3 moves 0.03 from where it started.
        for (int i = 0; i < pieces.Count; i++)
        {
            pieces[i].transform.parent = placeholders[i].transform; // for correct z position
            pieces[i].transform.position = new Vector3(pieces[i].transform.position.x, pieces[i].transform.position.y, pieces[i].transform.position.z + i * 0.01f);
        }

        // The parenting above uses the child order from before this shuffle.
        Utils.Shuffle<PuzzleItemController>(pieces);

        for (int i = 0; i < pieces.Count; i++)
        {
            PuzzleItemController it = pieces[i];

            // With 3 visible slots and 5 pieces, list positions 0 to 2 get slots, and positions 3
            // and 4 wait in hiddenPieces.
            if (i < showedPlaceholders.Count)
            {
                pieces[i].placeholder = showedPlaceholders[i];
            }
            else
            {
                hiddenPieces.Add(pieces[i]);
            }

            // Copied so each closure keeps its own index instead of sharing the loop variable.
            int index = i;
            // After 0.3 s the piece grows to 1.5 while tilting. It then returns to scale 1 with no
            // tilt, flies to the visible group, and grows to 1.5 again before it is enabled or
            // hidden.
            it.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5f).SetDelay(0.3f).OnStart(() => {
                it.transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(0, CustomUtils.RandomSign() * 30)), 0.4f);
            }).OnComplete(() =>
            {
                it.transform.DOScale(Vector3.one, 0.5f);
                it.transform.DORotate(Vector3.zero, 0.3f);

                it.transform.DOMove(showedPlaceholdersGroup.transform.position, 0.4f).OnComplete(() =>
                {
                    it.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5f).OnComplete(() =>
                    {
                        if (index < showedPlaceholders.Count)
                        {
                            it.GetComponent<Collider2D>().enabled = true;
                        }
                        else
                        {
                            it.transform.localScale = Vector2.zero;
                        }
                    });
                });
            });
        }
    }
    
    public void Awake() {
    }

    private void PlayAnimation() {
        print("playAnim " + name + "Idle");

        AudioController.PlaySound(name, OBTAVEL.StreamGroup.FX, 1f, false);
        if (animatedPuzzle != null)
        {
            UtilsSpine.SetSpineAnimation(animatedPuzzle, name + "Idle", name + "Move");
        }
    }

    /// <summary>
    /// The win holds only when completedPieces exactly equals the piece count. It swaps the puzzle
    /// for the finished picture, plays the sound and Spine animation named after this GameObject,
    /// then raises CompletePuzzleEvent.
    /// </summary>
    public void checkForWin() {
        if (completedPieces == pieces.Count)
        {
            print("WIN");
            puzzle.SetActive(false);
            completePuzzle.SetActive(true);

            PlayAnimation();

            if (CompletePuzzleEvent != null) {
                CompletePuzzleEvent();
            }
        }
    }
}
