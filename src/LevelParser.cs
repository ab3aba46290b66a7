using UnityEngine;

/// <summary>
/// Thin wrappers over JsonUtility; malformed input throws and fields not in the text keep defaults.
/// </summary>
public class LevelParser
{

    public static Level LoadLevel(string levelJson)
    {
        Level gameLevel = JsonUtility.FromJson<Level>(levelJson);
        return gameLevel;
    }

    public static MenuLevels LoadMenuLevels(string levelsJson)
    {
        MenuLevels gameLevels = JsonUtility.FromJson<MenuLevels>(levelsJson);
        return gameLevels;
    }

}
