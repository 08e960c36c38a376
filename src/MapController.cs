/*
 * Runs the level map. It collects the level buttons, links them with dotted lines, and publishes
 * the list to BufferManager. It then scrolls the map to the latest completed level and stores
 * level progress in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;
using OBTAVEL.Audio;

public class MapController : MonoBehaviour {

    public delegate void WinLevel(int levelNumber);
    public static event WinLevel WinLevelEvent;

    public static MapController Instance;

    public bool isLevelSelected { get; set; }

    public Color cameraBgColor;

    public Transform LevelsGroup;
    public Transform map;
        
    public List<LevelButton> LevelsList;

    public ScrollRect mapScrollRect;

    private float mapFieldLength;
    private float lowerMapPos;
    private float upperMapPos;
    private float curLevelPosition;

    // Use this for initialization
    void Awake () {
        Instance = this;
        // Set in Awake, so every LevelButton.Start in the scene already sees it when it decides
        // whether to show its flag.
        LevelButton.curPlanetNumber = PlayerPrefs.GetInt("CurPlanet", 0);
    }
	
	void Start () {
        isLevelSelected = false;

        foreach (Transform butt in LevelsGroup)
            LevelsList.Add(butt.GetComponent<LevelButton>());

        // Each button's line points to the next button; the last button gets no target.
        for (int i = 0; i < LevelsList.Count - 1; i++)
            LevelsList[i].line.SetTarget(LevelsList[i + 1].transform);

        LoadAllLevelsToBuffer();
        SetMapPosition();

        Camera.main.backgroundColor = cameraBgColor;
        AudioControllerBase.PlayMusic ("MapMusic", 1f, true);
    }

    private void LoadAllLevelsToBuffer()
    {
        BufferManager.SetVar(Vars.LevelsList, LevelsList);
    }

    private float GetRefCurLevelPosY()
    {
        float MapHeigth = map.GetComponent<RectTransform>().sizeDelta.y;
        // Picks the button for the last completed level. For example, CompleteLevel 5 gives index
        // 4, and 0 clamps to index 0.
        float curLevelYpos = LevelsList[Mathf.Clamp(PlayerPrefs.GetInt("CompleteLevel")-1, 0, LevelsList.Count - 1)].GetComponent<RectTransform>().anchoredPosition.y;
        float absCurLevelY = Mathf.Abs(curLevelYpos);
        float refCurLevelY = absCurLevelY / MapHeigth;
        // Returns the button's y as a fraction of the map height with the sign flipped. For
        // example, y = 300 on a 3000-high map gives -0.1.
        return (curLevelYpos >= 0)? -refCurLevelY  :  refCurLevelY;
    }

    
    public void SetMapPosition()
    {
        RectTransform mapRect = map.GetComponent<RectTransform>();
        float mapHeigth = mapRect.sizeDelta.y;
        // A fraction of -0.1 on a 3000-high map moves the map to y = -300, which brings the chosen
        // button toward the map's anchor.
        mapRect.anchoredPosition = new Vector2(0, mapHeigth * GetRefCurLevelPosY());
    }

    public void SaveMapPosition ()
    {
        PlayerPrefs.SetFloat ("MapPosition", map.position.y);
        PlayerPrefs.Save ();
    }

    public static void CompleteLevel(int curLevel)
    {
        // Stored progress only grows, so replaying an earlier level leaves it unchanged.
        if (curLevel > PlayerPrefs.GetInt("CompleteLevel")) {
            PlayerPrefs.SetInt("CompleteLevel", curLevel);
            print("level  " + curLevel.ToString() + "  complete");
            PlayerPrefs.Save();
        }
        
    }
}
