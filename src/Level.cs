/*
 * Serializable level description parsed from JSON by LevelParser.LoadLevel. It holds speed,
 * fragment total, time limit, the starting theme, music and cut scene, the messages to broadcast
 * at start, and the list of sections.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Level
{
    public string name;
    public string description;
    public bool tutorial;
    public int speed;
    public int totalNumberOfFragments;
    /// <summary>
    /// GameplayUIController shows the timed panel when this is positive.
    /// </summary>
    public int timeLimit;
    public string startingTheme;
    public string startingMusic;
    public string levelCutScene;
    public List<string> initialMessageBroadcasts;
    public List<LevelSection> levelSections;
}
