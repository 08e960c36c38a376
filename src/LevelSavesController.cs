using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;

public class LevelSavesController : MonoBehaviour {

    public static LevelSavesController Instance;

    /// <summary>
    /// список уровней созданных на сцене
    /// </summary>
    public List<LevelButton> ExistingLevels = new List<LevelButton>();

    /// <summary>
    /// Структура сохранений всех уровней
    /// </summary>
    public Saves sav = new Saves();

    /// <summary>
    /// The JSON root. It holds one LevelSave per level, in the order of the scene children.
    /// </summary>
    [System.Serializable]
    public struct  Saves
    {
        public List<LevelSave> levelList;
    }

    /// <summary>
    /// Структура уровня для сохранения
    /// </summary>
    [System.Serializable]
    public class LevelSave
    {
        public int width;
        public int height;
        public int tubesCount;
        public int encircleCount;
        /// <summary>
        /// Enums are stored as ints, so changing enum values breaks saved files.
        /// </summary>
        public int startOrient;
        public int finishOrient;
        /// <summary>
        /// Stored as Color.ToString text, for example "RGBA(1.000, 1.000, 1.000, 1.000)".
        /// </summary>
        public string planetColor;
        public string planetSkyColor;
        public int gameType;
        public int tubeType;
        public int associationsType;
        public int gameGraphics;
        public int planetType;
        public int puzzleCount;
        public List<int> puzzleTypesArray = new List<int>();
        public List<TubeEditorButton> _slots = new List<TubeEditorButton>();
    }
    // Use this for initialization
    void Start () {

        Instance = this;
    }

    /// <summary>
    /// перевод структуры уровней в класс сохранения
    /// </summary>
    private void CreateSaveList()
    {
        // Rebuilt on every save, but ExistingLevels is only ever appended to.
        sav.levelList = new List<LevelSave>();

        for (int i = 0; i < ExistingLevels.Count; i++)
        {
            sav.levelList.Add(new LevelSave());
            
            sav.levelList[i].width = ExistingLevels[i].width;
            sav.levelList[i].height = ExistingLevels[i].height;
            sav.levelList[i].tubesCount = ExistingLevels[i].tubesCount;
            sav.levelList[i].encircleCount = ExistingLevels[i].encircleCount;
            sav.levelList[i].startOrient = (int)ExistingLevels[i].startOrient;
            sav.levelList[i].finishOrient = (int)ExistingLevels[i].finishOrient;
            sav.levelList[i].planetColor = ExistingLevels[i].planetColor.ToString();
            sav.levelList[i].planetSkyColor = ExistingLevels[i].planetSkyColor.ToString();
            sav.levelList[i].gameType = (int)ExistingLevels[i].gameType;
            if (ExistingLevels[i].puzzleTypesArray.Length > 0)
            {
                for (int a = 0; a < ExistingLevels[i].puzzleTypesArray.Length; a++)
                {
                    sav.levelList[i].puzzleTypesArray.Add((int)ExistingLevels[i].puzzleTypesArray[a]);
                }
            }
            sav.levelList[i].tubeType = (int)ExistingLevels[i].tubeType;
            sav.levelList[i].associationsType = (int)ExistingLevels[i].associationsType;
            sav.levelList[i].gameGraphics = ExistingLevels[i].gameGraphics;
            sav.levelList[i].planetType = (int)ExistingLevels[i].planetType;
            sav.levelList[i].puzzleCount = ExistingLevels[i].puzzleCount;
            if (ExistingLevels[i]._slots.Length > 0)
            {
                for (int a = 0; a < ExistingLevels[i]._slots.Length; a++)
                {
                    // Adds the same slot objects, not copies.
                    sav.levelList[i]._slots.Add(ExistingLevels[i]._slots[a]);
                }
            }
            
        }

    }

    /// <summary>
    /// отладочный метод сохранения всех уровней
    /// </summary>
    /// <param name="levelsParent">объект с уровнями</param>
    public void SaveLevels(Transform levelsParent)
    {
        // Each call adds the children again to ExistingLevels, so saving twice writes every level
        // twice.
        CreateLevelList(levelsParent);

        CreateSaveList();

        SaveToFile();
    }

    public void LoadSaves(Transform levelsParent)
    {
    }

    /// <summary>
    /// Сохранение уровней в файл JSON
    /// </summary>
    private void SaveToFile ()
    {
        string json = JsonMapper.ToJson(sav);

        System.IO.File.WriteAllText("D://Job/UnityProjects/HippoSpaceHero/JsonData.txt", json);

        Debug.Log("Successfully saved");
    }

    /// <summary>
    /// Перевод структуры уровней из трансформа в лист
    /// </summary>
    /// <param name="tr">объект с уровнями</param>
    private void CreateLevelList (Transform tr)
    {
        foreach (Transform butt in tr)
            ExistingLevels.Add(butt.GetComponent<LevelButton>());
    }

}
