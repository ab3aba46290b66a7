using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The level editor, opened after boot as the host's `-- LevelEditor` start does, and used
/// through its buttons and fields; it saves into a copy of Assets/, so the repository's levels are
/// never written.</summary>
public class LevelEditorTests : EngineTest {
    public LevelEditorTests() => UseCopyOfAssets();

    static LevelCreator Editor() {
        Boot();
        SceneManager.LoadScene("LevelEditor");
        Do("wait 0.05");
        return LevelCreator.Instance;
    }

    /// <summary>A new obstacles section, open in the editor with that item selected.</summary>
    static LevelCreator ObstacleSection(string item) {
        LevelCreator ed = Editor();
        Do("click AddSectionButton", "click Add_obstacles", "click EditButton", "click Select_" + item);
        return ed;
    }

    /// <summary>Moves the camera along the track by dz (a finger dragged left), then right-clicks to place.</summary>
    static void PlaceAfter(float dz) => Do("touch moved " + (-dz * 10).ToString(CultureInfo.InvariantCulture) + " 0", "mouse down 1 540 960", "mouse up 1 540 960");

    static float[] Zs(LevelCreator ed) => ed.level.levelSections[ed.currentIndex].obstacles.Select(o => o.obstaclePosition.z).ToArray();
    static float[] Gaps(LevelCreator ed) => ed.level.levelSections[ed.currentIndex].obstacles.Select(o => o.distanceToNextObstacle).ToArray();
    static T[] Items<T>(GameObject list) => Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i).GetComponent<T>()).ToArray();
    static string[] Rows(GameObject list) => Items<LevelSectionListItem>(list).Select(r => r.sectionNameText.text).ToArray();

    [Fact]
    public void LevelLoadsFromTheListAndSectionsAreAddedEditedAndDeleted() {
        LevelCreator ed = Editor();
        Do("click LoadLevelButton");
        Assert.Equal("Tutorial", Items<LevelListItem>(ed.levelList)[0].levelNameText.text);
        Do("click LevelListItem(Clone)");
        Assert.True(ed.levelSectionsPanel.activeSelf && !ed.levelListPanel.activeSelf);
        Assert.Equal("Tutorial", ed.levelNameFromInput.text);
        Assert.Equal(new[] { "1 tutorial", "2 obstacles" }, Rows(ed.levelSectionList).Take(2));

        Do("click AddSectionButton", "click Add_interval");
        Assert.False(ed.sectionsPanel.activeSelf);
        Assert.Equal("9 interval", Rows(ed.levelSectionList).Last());
        Do("click EditButton:2");
        Assert.True(ed.obstaclesPanel.activeSelf && ed.gameManager.activeSelf);
        Do("click DeleteButton");   // the first row's
        Assert.False(ed.obstaclesPanel.activeSelf || ed.gameManager.activeSelf);
        Assert.Equal(new[] { "1 obstacles", "2 tutorial" }, Rows(ed.levelSectionList).Take(2));
        Assert.Equal("8 interval", Rows(ed.levelSectionList).Last());
        Do("click EditButton");
        Assert.Equal((0, true), (ed.currentIndex, ed.obstaclesPanel.activeSelf));
    }

    [Fact]
    public void ObstacleIsPlacedAtTheCursorDraggedMovedWithThoseAfterItAndDeleted() {
        LevelCreator ed = ObstacleSection("GreenGem");
        PlaceAfter(0);
        PlaceAfter(10);
        PlaceAfter(10);
        Assert.Equal(new[] { 0f, 10, 20 }, Zs(ed));
        Assert.Equal(2.5f, ed.level.levelSections[0].obstacles[1].obstacleHeight);

        // The camera looks from 40 to the side at height 6.5, screen right is +z; from z 20 the lower-lane
        // gem at z 10 is at 114 790. Grabbed, dragged 3 on and let go with LeftShift: the last moves along.
        Do("mouse down 0 114 790", "touch moved 30 0", "hold LeftShift", "mouse up 0 114 790", "release LeftShift");
        Assert.Equal(new[] { 0f, 13, 23 }, Zs(ed));
        Assert.Equal(new[] { 13f, 10, 0 }, Gaps(ed));

        // Grabbed again (now at 241 790) and let go with D held: deleted.
        Do("mouse down 0 241 790", "hold D", "mouse up 0 241 790", "release D");
        Assert.Equal(new[] { 0f, 23 }, Zs(ed));
        Assert.Equal(23f, Gaps(ed)[0]);
    }

    [Fact]
    public void DialogsBossTutorialNameAndBroadcastAreSetAndSaved() {
        LevelCreator ed = Editor();
        Do("click LoadLevelButton", "click LevelListItem(Clone):2", "click EditButton", "click AddDialogBox1");
        Do("set DialogText Hold on.");   // typed into the first row
        Do("click EditButton:3", "click BossName:3");
        Assert.Equal("TargetBoss", ed.bossFightText.GetComponent<Text>().text);
        Do("click AddSectionButton", "click Add_tutorial", "click EditButton:4", "click TutorialName");
        Assert.Equal("SwipeTutorial", ed.tutorialText.GetComponent<Text>().text);
        Do("set LevelNameInputField MyLevel", "click BroadcastName:7", "click SaveLevelButton");

        Level l = LevelParser.LoadLevel(File.ReadAllText("Assets/Resources/Levels/MyLevel.json"));
        Assert.Equal(new[] { "Hold on.", "Engines hot. Heading into the canyon.", "" }, l.levelSections[0].dialogs.Select(d => d.dialogText));
        Assert.Equal(1, l.levelSections[0].dialogs[2].dialogBox);
        Assert.Equal(("TargetBoss", "SwipeTutorial", "Normal"), (l.levelSections[2].boss.bossName, l.levelSections[3].tutorial, l.levelSections[3].camera));
        Assert.Equal(("MyLevel", "Disable Guns"), (l.name, l.initialMessageBroadcasts.Single()));
    }

    // Rules the editor rests on.

    [Theory]
    [InlineData("GreenGem", "1 1 1", 10.5f, 10.5f)]   // steps up the lanes and stops at the top one
    [InlineData("GreenGem", "1 -1 -1", 2.5f, 2.5f)]   // and down, stopping at the lower one
    [InlineData("BlockMidVertical", "1", 0f, 0f)]     // walls stand on the track
    [InlineData("MoveableGrinder", "1 1", 10.5f, 0f)] // its base on the track, the grinder at the cursor
    public void ScrollMovesTheCursorThroughTheLaneHeights(string item, string scrolls, float cursorY, float previewY) {
        ObstacleSection(item);
        foreach (string s in scrolls.Split(' ')) Do("scroll " + s);
        Transform cursor = GameObject.Find("EditorCursor").transform;
        Assert.Equal(cursorY, cursor.position.y);
        Assert.Equal(previewY, cursor.GetChild(0).position.y);
        if (item == "MoveableGrinder") Assert.Equal(cursorY, cursor.GetChild(0).GetChild(0).position.y);
    }

    [Fact]
    public void ObstaclesKeepTrackOrderAndGapsAndEachSpawnedItemItsIndex() {
        LevelCreator ed = ObstacleSection("Tower");
        PlaceAfter(20.4f);   // the cursor rounds the camera's z to a whole unit
        PlaceAfter(-20);
        PlaceAfter(10);
        Assert.Equal(new[] { 0f, 10, 20 }, Zs(ed));
        Assert.Equal(new[] { 10f, 10, 0 }, Gaps(ed));
        // The first (at 85 785 from z 10.4) dragged 25.4 on snaps to 25 and becomes the last, keeping its old gap.
        Do("mouse down 0 85 785", "touch moved 254 0", "mouse up 0 85 785");
        Assert.Equal(new[] { 10f, 20, 25 }, Zs(ed));
        Assert.Equal(new[] { 10f, 5, 10 }, Gaps(ed));
        var spawned = Engine.Objects.Where(o => o.activeInHierarchy && o.transform.parent?.name != "EditorCursor")
            .Select(o => o.GetComponent<EditorObstacleController>()).Where(c => c != null).ToArray();
        Assert.Equal(3, spawned.Length);
        Assert.All(spawned, c => Assert.Equal(Zs(ed)[c.obstacleIndex], c.transform.position.z));
    }

    [Theory]
    [InlineData("540 790")]    // the preview under the cursor
    [InlineData("540 1500")]   // the sky
    public void AClickOnNoPlacedObstacleGrabsNothingAndTheFingerMovesTheCamera(string point) {
        LevelCreator ed = ObstacleSection("GreenGem");
        PlaceAfter(0);
        Do("touch moved -100 0", "mouse down 0 " + point, "touch moved -50 0", "mouse up 0 " + point);
        Assert.Equal(15, GameObject.Find("EditorCameraRig").transform.position.z);
        Assert.Equal(new[] { 0f }, Zs(ed));
    }

    [Theory]
    [InlineData("obstacles", "ObstaclesPanel")]
    [InlineData("dialog", "DialogPanel")]
    [InlineData("bossFight", "BossFightPanel")]
    [InlineData("tutorial", "TutorialPanel")]
    [InlineData("interval", null)]
    public void EditingASectionOpensOnlyThePanelOfItsType(string type, string panel) {
        LevelCreator ed = Editor();
        Do("touch moved -100 0", "click AddSectionButton", "click Add_" + type, "click EditButton");
        GameObject[] panels = { ed.obstaclesPanel, ed.dialogPanel, ed.bossFightPanel, ed.tutorialPanel, ed.levelListPanel, ed.sectionsPanel };
        Assert.Equal(panel == null ? new string[0] : new[] { panel }, panels.Where(p => p.activeSelf).Select(p => p.name));
        // Only an obstacles section shows the track, from its start; only a boss section gets a Boss.
        Assert.Equal(type == "obstacles", ed.gameManager.activeSelf);
        Assert.Equal(type == "obstacles" ? 0 : 10, GameObject.Find("EditorCameraRig").transform.position.z);
        Assert.Equal(type == "bossFight", ed.level.levelSections[0].boss != null);
    }

    [Fact]
    public void SaveFillsInMusicThemeAndCameraAndCountsTheGemsOfAllSections() {
        LevelCreator ed = ObstacleSection("GreenGem");
        PlaceAfter(0);
        PlaceAfter(10);
        Do("click AddSectionButton", "click Add_obstacles", "click EditButton:2", "click Select_Tower");
        PlaceAfter(0);
        Do("click Select_GreenGem");
        PlaceAfter(10);
        Do("set LevelNameInputField Fresh", "click SaveLevelButton");
        Level saved = LevelParser.LoadLevel(File.ReadAllText("Assets/Resources/Levels/Fresh.json"));
        Assert.Equal(("ReBirth", "RetroWave", 3), (saved.startingMusic, saved.startingTheme, saved.totalNumberOfFragments));
        Assert.All(saved.levelSections, s => Assert.Equal("Normal", s.camera));
    }
}
