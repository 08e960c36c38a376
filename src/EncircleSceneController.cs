/*
 * Runs an encircle round. It spawns a random puzzle prefab and listens for
 * EnCircleController.FinishEncircle. After each finish it swaps in a new prefab, until the target
 * count from the stored level profile is met. Then it shows the win menu and marks the level
 * complete. maxEncircles is set only in Start, through InitParams.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EncircleSceneController : MonoBehaviour {
    public static EncircleSceneController Instance;
    private int encircleCount;
    private int maxEncircles;
    private LevelButton profile;

    public int prevPrefabIndex;

    public GameObject zodiak;
    public RectTransform finalMenu;
    public LoadNextLevel levelLoader;

    public RectTransform menuButton;

    public AudioSource pointCompleteSource;

    float fadeTime = 0.5f;

    public List<GameObject> encirclesPrfabs;

    private void Awake () {
        Instance = this;
    }
    private void Start () {
        // Integer Random.Range leaves out the upper bound, so the index is 0..Count-1, and the
        // same prefab can be picked twice in a row.
        prevPrefabIndex = Random.Range (0, encirclesPrfabs.Count);
        zodiak=Instantiate(encirclesPrfabs[prevPrefabIndex]);
        InitParams ();
        OBTAVEL.Audio.AudioControllerBase.PlayMusic ("EncircleMusic",1,true);
    }
    private void InitParams () {
        profile= OBTAVEL.BufferManager.GetVar<LevelButton>(Vars.LevelProfile);
        maxEncircles = profile.encircleCount;
        print ("max count is" + maxEncircles);
    }
    private void OnEnable () {
        EnCircleController.FinishEncircle += OnEncircleComplete;
    }
    private void OnDisable () {
        EnCircleController.FinishEncircle -= OnEncircleComplete;
    }
    private void OnDestroy () {
        EnCircleController.FinishEncircle -= OnEncircleComplete;
    }

    void OnEncircleComplete () {

        CheckForCompleteLevel ();
    }

    private void Win () {
        print ("WINNER");
        menuButton.gameObject.SetActive (false);
        levelLoader.Load();
        OBTAVEL.AudioController.PlaySound ("Win");
        // Slides the final menu to world point (0, 2, 0) over 2 seconds, overshooting slightly
        // with OutBack.
        finalMenu.transform.DOMove (Vector3.up * 2, 2).SetEase (Ease.OutBack);
        OBTAVEL.AudioController.PlaySound ("PopUpMenuShowHide");
        MapController.CompleteLevel (profile.levelNumber);
    }
    private void CheckForCompleteLevel () {
        // The check runs before the increment, so a round takes maxEncircles + 1 finishes. With
        // maxEncircles = 2, the first two finishes raise the count to 1 and 2 and spawn new
        // prefabs, and the third finish wins.
        if (encircleCount == maxEncircles) {
            Win ();
        } else {
            encircleCount++;
            Destroy(zodiak);
            OBTAVEL.AudioController.PlaySound ("PopUpMenuShowHide");
            prevPrefabIndex = Random.Range (0, encirclesPrfabs.Count);
            zodiak = Instantiate (encirclesPrfabs[prevPrefabIndex]);
        }
    }
}
