/*
 * Serializable description of one level section: its type, obstacles, boss, dialogs, tutorial
 * name, camera, interval time and messages to broadcast. Level holds a list of these.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelSection
{
    public string sectionType;
    public List<Obstacle> obstacles;
    public Boss boss;
    public List<Dialog> dialogs;
    public string tutorial;
    public string camera;
    public int intervalTime;
    public List<string> broadcastMessages;
}
