/*
 * Serializable holder for a boss's name, filled in as part of a level section when level JSON is
 * parsed.
 */
using UnityEngine;

[System.Serializable]
public class Boss
{
    public string bossName;
}
