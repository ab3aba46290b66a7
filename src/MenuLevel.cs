/*
 * Serializable entries for the level menu. MenuLevels wraps the array because JsonUtility needs an
 * object at the top level to parse it through LevelParser.LoadMenuLevels.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

[System.Serializable]
public class MenuLevels
{
    public MenuLevel[] levels;
}


[System.Serializable]
public class MenuLevel
{
    public string levelName;
    public string description;
    public bool tutorial;
    /// <summary>
    /// ChallengeCompleteUIController also uses this as the PlayerPrefs key for the local best
    /// score.
    /// </summary>
    public string fileName;
    public bool locked;
    public int rank;
    public int best;
}
