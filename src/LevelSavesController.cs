/*
 * Saves the level buttons under a parent object to a JSON text file and reads them back onto those
 * buttons. SaveLevels gathers the child LevelButtons into ExistingLevels, copies each into a
 * LevelSave (enums as ints, colors as Color.ToString text), and has LitJson write the Saves
 * wrapper to SavesPath. LoadSaves parses that file and writes entry i back into the i-th child,
 * casting ints back to enums and reading colors through ParseColor. Entries are matched to buttons
 * only by position, so the children must keep the same order between a save and a load.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;

public class LevelSavesController : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it is still null for any caller that runs before this component's
    /// Start.
    /// </summary>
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
    /// Wraps the list so the JSON root is an object with a levelList field rather than a bare
    /// array.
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
        public int startOrient;
        public int finishOrient;
        public string planetColor;
        public string planetSkyColor;
        public int gameType;
        public int tubeType;
        public int associationsType;
        public int gameGraphics;
        public int planetType;
        public int puzzleCount;
        public List<int> puzzleTypesArray = new List<int>();
        /// <summary>
        /// CreateSaveList adds the buttons' own TubeEditorButton instances here; they are class
        /// objects, so the list holds references to them, not copies.
        /// </summary>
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
        // A new list on every call, so saving twice does not append a second set of entries.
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
            // Puzzle types are stored as their int values; LoadSaves casts them back. A level with
            // no puzzles leaves the list empty.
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
            // Every slot is stored, active or not, so a saved level keeps all maxSize * maxSize
            // cells.
            if (ExistingLevels[i]._slots.Length > 0)
            {
                for (int a = 0; a < ExistingLevels[i]._slots.Length; a++)
                {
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
        // The order matters: CreateSaveList reads ExistingLevels, which this call fills, and
        // SaveToFile writes the sav that CreateSaveList builds.
        CreateLevelList(levelsParent);

        CreateSaveList();

        SaveToFile();
    }

    /// <summary>
    /// Reads the level file back into the child buttons, in the order of the scene children.
    /// </summary>
    public void LoadSaves(Transform levelsParent)
    {
        // Replaces sav entirely with the file's contents; the file must exist at SavesPath.
        sav = JsonMapper.ToObject<Saves>(File.ReadAllText(SavesPath));

        int i = 0;
        foreach (Transform butt in levelsParent)
        {
            LevelButton level = butt.GetComponent<LevelButton>();
            // Entries are taken by position: the first child gets levelList[0], the second gets
            // levelList[1]. If there are more children than saved entries, the list indexer throws
            // ArgumentOutOfRangeException.
            LevelSave save = sav.levelList[i++];

            level.width = save.width;
            level.height = save.height;
            level.tubesCount = save.tubesCount;
            level.encircleCount = save.encircleCount;
            level.startOrient = (Tube.Positions)save.startOrient;
            level.finishOrient = (Tube.Positions)save.finishOrient;
            level.planetColor = ParseColor(save.planetColor);
            level.planetSkyColor = ParseColor(save.planetSkyColor);
            level.gameType = (LevelButton.GameTypes)save.gameType;
            // Rebuilds the enum array from the saved ints; an empty saved list gives an empty
            // array.
            level.puzzleTypesArray = save.puzzleTypesArray.ConvertAll(t => (LevelButton.PuzzleTypes)t).ToArray();
            level.tubeType = (LevelButton.TubeTypes)save.tubeType;
            level.associationsType = (LevelButton.AssociationTypes)save.associationsType;
            level.gameGraphics = save.gameGraphics;
            level.planetType = (LevelButton.PlanetType)save.planetType;
            level.puzzleCount = save.puzzleCount;
            level._slots = save._slots.ToArray();
        }
    }

    /// <summary>
    /// The level file lies beside the project's Assets folder, which Application.dataPath names.
    /// </summary>
    public static string SavesPath
    {
        // GetFullPath resolves the ".." segment, so a dataPath of "C:/Game/Assets" gives
        // "C:/Game/JsonData.txt".
        get { return Path.GetFullPath(Path.Combine(Application.dataPath, "..", "JsonData.txt")); }
    }

    /// <summary>
    /// Reads Color.ToString's text, for example "RGBA(1.000, 1.000, 1.000, 1.000)".
    /// </summary>
    private static Color ParseColor(string text)
    {
        // Substring(5, Length - 6) removes the five characters "RGBA(" and the closing ")". For
        // "RGBA(1.000, 0.500, 0.000, 1.000)" this leaves "1.000, 0.500, 0.000, 1.000", which
        // splits into four parts.
        string[] parts = text.Substring(5, text.Length - 6).Split(',');
        // The invariant culture expects '.' as the decimal separator, so parsing does not depend
        // on the device locale. Leading spaces after each comma are allowed by float.Parse.
        float[] rgba = System.Array.ConvertAll(parts, p => float.Parse(p, System.Globalization.CultureInfo.InvariantCulture));
        return new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
    }

    /// <summary>
    /// Сохранение уровней в файл JSON
    /// </summary>
    private void SaveToFile ()
    {
        // WriteAllText replaces any earlier file at SavesPath.
        string json = JsonMapper.ToJson(sav);

        System.IO.File.WriteAllText(SavesPath, json);

        Debug.Log("Successfully saved");
    }

    /// <summary>
    /// Перевод структуры уровней из трансформа в лист
    /// </summary>
    /// <param name="tr">объект с уровнями</param>
    private void CreateLevelList (Transform tr)
    {
        // The list is rebuilt from the current children, so buttons that were removed from the
        // scene are not saved.
        ExistingLevels = new List<LevelButton>();
        foreach (Transform butt in tr)
            ExistingLevels.Add(butt.GetComponent<LevelButton>());
    }

}
