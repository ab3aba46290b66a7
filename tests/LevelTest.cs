using com.ootii.Messages;
using TMPro;
using UnityEngine;

/// <summary>
/// Base of the tests that play a level: the levels of levels.json by index (0 Tutorial, 1 Level1,
/// 2 Level2, 3 Level3), the sections skipped with the message a finished section sends, and what
/// the screen shows.
/// </summary>
public abstract class LevelTest : EngineTest {
    /// <summary>Boots, chooses level N and waits until its first section began (Level1's intro
    /// adds 3 s).</summary>
    protected static void Play(int level, float wait = 1.6f) {
        Boot();
        Do("level " + level, "wait " + wait);
    }

    /// <summary>Ends the running section n times, as a finished section does.</summary>
    protected static void EndSections(int n) {
        for (int i = 0; i < n; i++) MessageDispatcher.SendMessage("End Section");
    }

    /// <summary>The text of an active TextMeshPro element, or null when it is not shown.</summary>
    protected static string Shown(string name) => GameObject.Find(name)?.GetComponent<TextMeshProUGUI>().text;

    protected static GameObject Craft => PlayerController.Instance.gameObject;

    /// <summary>The craft is gone and the game-over screen is up.</summary>
    protected static bool Crashed => !Craft.activeSelf && GameObject.Find("GameOverScreen") != null;
}
