/*
 * Thin wrappers over JsonUtility.FromJson that turn level and level-list JSON text into Level and
 * MenuLevels objects. The JSON keys must match the public field names.
 */
using UnityEngine;

public class LevelParser
{

    public static Level LoadLevel(string levelJson)
    {
        return JsonUtility.FromJson<Level>(levelJson);
    }

    public static MenuLevels LoadMenuLevels(string levelsJson)
    {
        return JsonUtility.FromJson<MenuLevels>(levelsJson);
    }

}
