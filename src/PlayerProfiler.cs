using UnityEngine;

/// <summary>
/// The player's progress in PlayerPrefs: score, bought and equipped items per shop tab, achievements
/// and the VK offer. A new player starts with enough score for the first car.
/// </summary>
public static class PlayerProfiler
{
    private const int StartScore = 5000;

    /// <summary>
    /// A one-shot flag between scenes: the menu opens the level grid on arrival, then clears it.
    /// </summary>
    public static bool LoadLevels;

    public static int Score
    {
        get { return PlayerPrefs.GetInt("Score", StartScore); }
        set { SetInt("Score", value); }
    }

    public static bool IsCarEquiped
    {
        get { return PlayerPrefs.GetInt("CarEquiped", 0) == 1; }
        set { SetInt("CarEquiped", value ? 1 : 0); }
    }

    public static bool IsVkShowed
    {
        get { return PlayerPrefs.GetInt("VkShowed", 0) == 1; }
        set { SetInt("VkShowed", value ? 1 : 0); }
    }

    public static bool IsVkSubscribed
    {
        get { return PlayerPrefs.GetInt("VkSubscribed", 0) == 1; }
    }

    public static bool GetItem(int tab, int index)
    {
        return PlayerPrefs.GetInt("Item" + tab + "_" + index, 0) == 1;
    }

    public static void SetItem(int tab, int index)
    {
        SetInt("Item" + tab + "_" + index, 1);
    }

    public static int GetEquipedItem(int tab)
    {
        return PlayerPrefs.GetInt("Equiped" + tab, 0);
    }

    public static void SetEquipedItem(int tab, int index)
    {
        SetInt("Equiped" + tab, index);
    }

    public static bool GetAchieve(int index)
    {
        return PlayerPrefs.GetInt("Achieve" + index, 0) == 1;
    }

    public static void SetAchieve(int index)
    {
        SetInt("Achieve" + index, 1);
    }

    private static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
