using System;
using com.ootii.Messages;
using TMPro;
using UnityEngine;

/// <summary>
/// Base of the tests that play a level: the levels of levels.json by index (0 Tutorial, 1 Level1,
/// 2 Level2, 3 Level3) or a level started at one of its sections, the sections skipped with the
/// message a finished section sends, and what the screen shows.
/// </summary>
public abstract class LevelTest : EngineTest {
    /// <summary>Boots, chooses level N and waits until its first section began (Level1's intro
    /// adds 3 s).</summary>
    protected static void Play(int level, float wait = 1.6f) {
        Boot();
        Do("level " + level, "wait " + wait);
    }

    /// <summary>Boots, chooses the level by file name (a level of the list as its menu button does,
    /// another by name) and starts it at a section: a tutorial resumes there as after a retry
    /// (GameManager's index); other levels have no resume, so LevelManager's index is set before
    /// its sections start.</summary>
    protected static void StartAt(string file, int section) {
        Boot();
        MenuLevel entry = Array.Find(GameManager.Instance.levels.levels, l => l.fileName == file);
        if (entry != null) GameManager.Instance.loadLevel(entry);
        else GameManager.Instance.loadLevelByName(file);
        Engine.Frame();
        GameManager.Instance.currentSectionIndex = section;
        while (LevelManager.Instance == null) Engine.Frame();
        LevelManager.Instance.currentSectionIndex = section;
    }

    /// <summary>Ends the running section n times, as a finished section does.</summary>
    protected static void EndSections(int n) {
        for (int i = 0; i < n; i++) MessageDispatcher.SendMessage("End Section");
    }

    protected static int Section => LevelManager.Instance.currentSectionIndex;

    /// <summary>The text of an active TextMeshPro element, or null when it is not shown.</summary>
    protected static string Shown(string name) => GameObject.Find(name)?.GetComponent<TextMeshProUGUI>().text;

    protected static PlayerController Craft => PlayerController.Instance;

    /// <summary>The craft is gone and the game-over screen is up.</summary>
    protected static bool Crashed => !Craft.gameObject.activeSelf && GameObject.Find("GameOverScreen") != null;
}
