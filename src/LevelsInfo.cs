/*
 * Holds level settings and progress: Start copies inspector values into statics that other scripts
 * read, and builds the level-button grid unless a custom grid is used. Unlock status and progress
 * persist in PlayerPrefs under keys built from the level id. LoadLevel records the requested index
 * before loading, so GetCurrentLevel can return it when every level shares one scene; otherwise
 * the index comes from the scene name.
 */
using UnityEngine;

public class LevelsInfo : MonoBehaviour
{
    public bool hasLevels;
    public bool onlyOneLvlsScene;
    static bool OnlyOneLvlsScene = false;
    public static bool HasLevels;
    public int levelsCount;
    public static int LevelsCount;
    public bool customLevelsGrid;
    public bool useStars;
    public static bool UseStars;
    public Level buttonPrefab;
    public GameObject container;
    static int currentLevel = 0;

    void Start ()
    {
        LevelsCount = levelsCount;
        HasLevels = hasLevels;
        // With one scene per level, scene 0 is taken as the menu, so at most levelCount - 1 levels
        // can exist; e.g. 6 scenes allow 5 levels.
        if (!onlyOneLvlsScene 
            && LevelsCount > Application.levelCount - 1)
        {
            Debug.LogError("ERROR: 'LevelsCount > Application.levelCount - 1'");
            LevelsCount = levelsCount = Application.levelCount - 1;
        }
        OnlyOneLvlsScene = onlyOneLvlsScene;
        UseStars = useStars;
        if (!customLevelsGrid)
        SetupGrid();
    }

    void SetupGrid()
    {
        buttonPrefab.useStars = useStars;
        for (int i = 1; i <= levelsCount; ++i)
        {
            Level level = Instantiate(buttonPrefab);
            level.transform.SetParent(container.transform, false);
            level.transform.localScale = Vector3.one;
            level.name = "level" + i;
            level.levelID = i;
        }
    }

    public static bool GetStatus(int levelID)
    {
        // Stored as the strings "true" or "false"; a missing key counts as locked.
        return PlayerPrefs.GetString("levelStatus" + levelID, "false") == "true";
    }

    public static int GetProgress (int levelID)
    {
        return PlayerPrefs.GetInt("levelProgress" + levelID, 0);
    }

    public static void SetStatus(int levelID, bool unlocked)
    {
        PlayerPrefs.SetString("levelStatus" + levelID, unlocked ? "true" : "false");
        PlayerPrefs.Save();
    }

    public static void SetProgress (int levelID, int progress)
    {
        PlayerPrefs.SetInt("levelProgress" + levelID, progress);
        PlayerPrefs.Save();
    }

    public static int GetCurrentLevel ()
    {
        if (OnlyOneLvlsScene)
            return currentLevel;
        int index = 0;
        // Takes the text after the first five characters, so "Level3" gives 3; if that text is not
        // a number, index ends as 0.
        int.TryParse(Application.loadedLevelName.Substring(5), out index);
        return index;
    }

    public static void LoadLevel(int level_index)
    {
        currentLevel = level_index;
        if (level_index == 0)
        {
            Application.LoadLevel (0);
            return;
        }
        if (OnlyOneLvlsScene)
        {
            Application.LoadLevel("Level1");
        }
        else
        {
            Application.LoadLevel("Level" + level_index);
        }
    }
}
