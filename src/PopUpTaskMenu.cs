/*
 * Shows a task popup beside whichever LevelButton raises OnLevelButtonClick. InitMenu closes the
 * popup when the same button is clicked while it is shown. Otherwise it stores the chosen scene
 * and level profile in BufferManager, picks the task picture, places and pivots the popup toward
 * the roomier side of the screen, and scales it in with a line drawn back to the button. HideMenu
 * shrinks it either with an animation or at once.
 */
using DG.Tweening;
using OBTAVEL;
using OBTAVEL.SceneManagement;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpTaskMenu : MonoBehaviour
{
    public LineRenderer line;
    public GoToSceneButton playButton;
    private bool isShown;
    private LevelButton currButton;
    private RectTransform thisRectTransform;

    public LevelButton.GameTypes gameType;

    public Image taskImage;
    public Sprite tubesTasks;
    public Sprite electricsTasks;
    public Sprite puzzleTasks;
    public Sprite encircleTasks;
    public Sprite association;
    private Dictionary<LevelButton.GameTypes, Sprite> TaskImages = new Dictionary<LevelButton.GameTypes, Sprite>();

    private void Awake()
    {
    }

    private void OnEnable()
    {
        // Starts at zero scale, so the popup stays hidden until a button is clicked.
        thisRectTransform = GetComponent<RectTransform>();
        thisRectTransform.localScale = Vector2.zero;

        LevelButton.OnLevelButtonClick += InitMenu;
    }

    private void OnDisable()
    {
        LevelButton.OnLevelButtonClick -= InitMenu;
    }

    private void OnDestroy()
    {
        // Also unsubscribes here; removing a handler that is not attached leaves the event
        // unchanged.
        LevelButton.OnLevelButtonClick -= InitMenu;
    }

    public void InitMenu(LevelButton button)
    {
        if (isShown && currButton == button)
        {
            HideMenu(true);
        }
        else
        {
            currButton = button;
            gameType = currButton.gameType;
            InitTask();
            // SetPivot must run before ShovMenu: it moves the popup onto the button, and
            // SetLineRenderer reads that position for the line's first end.
            SetPivot();
            ShovMenu();
        }
    }

    private void SetLineRenderer()
    {
        line.SetPosition(0, new Vector3(thisRectTransform.position.x, thisRectTransform.position.y, -5f));
        line.SetPosition(1, new Vector3(currButton.transform.position.x, currButton.transform.position.y, -5f));
    }

    private void SetPivot()
    {
        transform.position = currButton.transform.position;

        // More room above than below gives pivot (0, 0), so the popup grows upward from the
        // button; otherwise pivot (0, 1) makes it hang downward.
        if (Mathf.Abs(GetScreen.top - currButton.transform.position.y) >=
            Mathf.Abs(currButton.transform.position.y - GetScreen.bottom))
        {
            thisRectTransform.pivot = Vector2.zero;
        }
        else
        {
            thisRectTransform.pivot = Vector2.up;
        }

        // Within one unit of the horizontal centre, pivot x becomes 0.5 and the popup centres on
        // the button. Nearer the right edge, it becomes 1 and the popup extends left. Otherwise it
        // stays 0 and the popup extends right.
        if (Mathf.Abs(currButton.transform.position.x) <= 1)
        {
            thisRectTransform.pivot += Vector2.right * .5f;
            transform.position += Vector3.up * (transform.position.y - currButton.transform.position.y);
        }
        else if (Mathf.Abs(GetScreen.right - currButton.transform.position.x) <
                 Mathf.Abs(currButton.transform.position.x - GetScreen.left))
        {
            thisRectTransform.pivot += Vector2.right;
        }
    }

    public void HideMenu(bool isElapsed)
    {
        if (isElapsed)
        {
            // The vertex count is cleared only after the shrink ends, so the line stays visible
            // during the 0.1 s animation; a grow still running is killed so it can't outlast it.
            thisRectTransform.DOKill();
            thisRectTransform.DOScale(Vector2.zero, .1f).SetEase(Ease.InSine).OnComplete(() =>
            {
                line.SetVertexCount(0);
            });
        }
        else
        {
            thisRectTransform.DOKill();
            thisRectTransform.localScale = Vector2.zero;
            line.SetVertexCount(0);
        }

        AudioController.PlaySound(Sfxs.Pop2);

        isShown = false;
    }

    private void ShovMenu()
    {
        // Resetting first kills any running tween and sets the scale to zero, so the grow starts
        // from nothing; the vertex count must be 2 before positions 0 and 1 are written.
        HideMenu(false);
        line.SetVertexCount(2);
        SetLineRenderer();

        thisRectTransform.DOScale(Vector3.one, .2f).SetEase(Ease.InOutSine);
        isShown = true;
        AudioController.PlaySound(Sfxs.Pop2);
    }

    private void InitTask()
    {
        switch (currButton.gameType)
        {
            case LevelButton.GameTypes.Puzzle:
                BufferManager.SetVar(Vars.SceneToPlay, Scenes.Puzzle);
                taskImage.sprite = puzzleTasks;
                break;

            case LevelButton.GameTypes.Associations:
                BufferManager.SetVar(Vars.SceneToPlay, Scenes.Associations);
                taskImage.sprite = association;
                break;

            case LevelButton.GameTypes.Encircle:
                BufferManager.SetVar(Vars.SceneToPlay, Scenes.Encircle);
                taskImage.sprite = encircleTasks;
                break;

            case LevelButton.GameTypes.Tubes:
                BufferManager.SetVar(Vars.SceneToPlay, Scenes.Tubes);
                if (currButton.tubeType == LevelButton.TubeTypes.Petrol)
                {
                    taskImage.sprite = tubesTasks;
                }
                else
                {
                    taskImage.sprite = electricsTasks;
                }

                break;
        }

        BufferManager.SetVar(Vars.LevelProfile, currButton);

        // The current planet's level opens the scene whose Scenes value has the same underlying
        // number as its game type; any other level goes to the Flight scene first.
        if (BufferManager.GetVar<LevelButton>(Vars.LevelProfile).levelNumber == LevelButton.curPlanetNumber)
            playButton.target = (Scenes)BufferManager.GetVar<LevelButton>(Vars.LevelProfile).gameType;
        else
            playButton.target = Scenes.Flight;
    }

    private void HideLine()
    {
        line.SetVertexCount(0);
    }
}
