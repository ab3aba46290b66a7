/*
 * Builds the level editor scene in code. A single LevelCreator on the LevelEditor node receives
 * every panel, list and row prefab it uses, and the editor's buttons call into it through onClick
 * listeners. An inactive EditorWorld holds the cursor and the editor-mode floor and obstacle
 * generators, which follow the camera rig in place of a player. The row builders at the end make
 * standalone template objects that are handed to LevelCreator as prefabs for section, dialog and
 * level rows.
 */
using System.Collections.Generic;
using MagneticScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level editor scene. Its buttons and fields are wired as the scene file wires them, e.g.
/// `click LoadLevelButton`, `click LevelListItem(Clone):2`, `click EditButton:2`, `click Select_GreenGem`,
/// then a right mouse click places the item; `set LevelNameInputField MyLevel`, `click SaveLevelButton`.
/// </summary>
public static partial class Scenes {
    /// <summary>The obstacle buttons of the editor's obstacles panel.</summary>
    public static readonly string[] EditorObstacles = {
        "BlockLowerHorizontal", "BlockLowerVertical", "BlockMidHorizontal", "BlockMidVertical",
        "BlockUpperHorizontal", "BlockUpperVertical", "LowerDestructionBlock", "MiddleDestructionBlock",
        "UpperDestructionBlock", "LowerShootableBlock", "MiddleShootableBlock", "UpperShootableBlock",
        "GreenGem", "Tower", "Grinder", "MoveableGrinder", "Egg", "IndestructibleBlock", "Ghost",
    };

    /// <summary>"LevelEditor" with LevelCreator and its panels; the camera rig (drag to move along the
    /// track, mouse buttons to grab and place); "EditorWorld" (shown while an obstacles section is
    /// edited) with the cursor and the editor-mode generators; the pools.</summary>
    static void BuildLevelEditor() {
        // Builds the editor world first, then the canvas and its panels, then the row prefabs, and
        // adds the pools last.
        GameObject editor = Node("LevelEditor");
        LevelCreator creator = editor.AddComponent<LevelCreator>();
        // A new empty level, as Unity's serializer would give the field.
        creator.level = new Level {
            name = "", description = "", startingTheme = "", startingMusic = "", levelCutScene = "",
            initialMessageBroadcasts = new List<string>(), levelSections = new List<LevelSection>(),
        };
        // ObjectManager gets its own root node, and nothing in this method holds a reference to
        // it.
        Node("ObjectManager").AddComponent<ObjectManager>();

        GameObject rig = Node("EditorCameraRig");
        // The camera sits 40 units out along +x at height 6.5. After the rotation below it faces
        // -x, back toward x = 0.
        Camera camera = MainCamera(rig.transform, new Vector3(40, 6.5f, 0));
        // Looks at the track from the side: screen right is +z.
        camera.transform.localRotation = Quaternion.Euler(0, -90, 0);
        // The touch controller sits on the rig, the same transform that the cursor and both
        // generators follow.
        rig.AddComponent<LevelEditorTouchController>();

        GameObject world = Node("EditorWorld");
        // LevelCreator's gameManager field receives the EditorWorld node.
        creator.gameManager = world;
        GameObject cursor = Node("EditorCursor", world.transform);
        EditorCursorController cursorController = cursor.AddComponent<EditorCursorController>();
        cursorController.cameraPosition = rig.transform;
        // The cursor gets the rig transform and the three lane heights, from lowest to highest.
        cursorController.cursorPositions = new[] { Lower, Middle, Upper };
        creator.editorCursor = cursor;
        FloorGenerator floor = Node("FloorGenerator", world.transform).AddComponent<FloorGenerator>();
        // Both generators run in editor mode and follow the rig instead of a player, each with
        // distances of 200 and 100.
        floor.editorMode = true;
        floor.player = rig;
        floor.GenerationDistance = 200;
        floor.DestructionDistance = 100;
        ObstacleGenerator2 obstacles = Node("ObstacleGenerator", world.transform).AddComponent<ObstacleGenerator2>();
        obstacles.editorMode = true;
        obstacles.player = rig;
        obstacles.GenerationDistance = 200;
        obstacles.DestructionDistance = 100;
        // The world is configured first and then deactivated, so the cursor and generators stay
        // idle until it is switched on.
        world.SetActive(false);

        GameObject canvas = UI("LevelEditorCanvas", null);
        canvas.AddComponent<Canvas>();

        // Level list (rows built by LevelCreator from GameManager's levels).
        creator.levelListPanel = UI("LevelListPanel", canvas.transform);
        Label("LevelListTitle", creator.levelListPanel.transform, "Levels");
        creator.levelList = UI("LevelList", creator.levelListPanel.transform);
        // Hidden at start; the LoadLevelButton listener calls showLevelListPanel(true) to open it.
        creator.levelListPanel.SetActive(false);

        // The level being edited: its name, broadcasts and sections.
        creator.levelSectionsPanel = UI("LevelSectionsPanel", canvas.transform);
        Transform sections = creator.levelSectionsPanel.transform;
        GameObject nameField = UI("LevelNameInputField", sections);
        // The field and LevelNameInputFieldItem share a GameObject, and every change to the text
        // is passed to updateLevelName.
        creator.levelNameFromInput = nameField.AddComponent<InputField>();
        LevelNameInputFieldItem nameItem = nameField.AddComponent<LevelNameInputFieldItem>();
        nameItem.inputFieldText = creator.levelNameFromInput;
        creator.levelNameFromInput.onValueChanged.AddListener(nameItem.updateLevelName);
        UIButton("AddSectionButton", sections, "Add Section").onClick.AddListener(() => creator.showSectionsPanel(true));
        UIButton("LoadLevelButton", sections, "Load Level").onClick.AddListener(() => creator.showLevelListPanel(true));
        UIButton("SaveLevelButton", sections, "Save Level").onClick.AddListener(creator.saveLevel);
        creator.levelSectionList = UI("LevelSectionList", sections);
        GameObject broadcasts = UI("LevelBroadcastList", sections);
        string[] names = { "Disable Movement", "Enable Movement", "Disable Rotation", "Enable Rotation",
            "Disable Boost", "Enable Boost", "Disable Guns", "Enable Guns" };
        // setBroadcastNameText gets the display name and its 0-based index, from 0 for Disable
        // Movement to 7 for Enable Guns.
        for (int i = 0; i < names.Length; i++)
            BroadcastRow(broadcasts.transform, creator, names[i]).setBroadcastNameText(names[i], i);

        // Section types to add.
        creator.sectionsPanel = UI("SectionsPanel", canvas.transform);
        // C# captures a foreach variable per iteration, so each Add_ button passes its own section
        // type. The same holds for the obstacle, boss and tutorial loops below.
        foreach (string type in new[] { "obstacles", "dialog", "tutorial", "interval", "bossFight" })
            UIButton("Add_" + type, creator.sectionsPanel.transform, type).onClick.AddListener(() => creator.addLevelSection(type));
        creator.sectionsPanel.SetActive(false);

        creator.obstaclesPanel = UI("ObstaclesPanel", canvas.transform);
        foreach (string item in EditorObstacles)
            UIButton("Select_" + item, creator.obstaclesPanel.transform, item).onClick.AddListener(() => creator.SelectLevelItemToAdd(item));
        creator.obstaclesPanel.SetActive(false);

        creator.dialogPanel = UI("DialogPanel", canvas.transform);
        creator.dialogList = UI("DialogList", creator.dialogPanel.transform);
        creator.dialogButtonPanel = UI("DialogButtonPanel", creator.dialogPanel.transform);
        // The argument counts from 0 while the button label counts from 1.
        UIButton("AddDialogBox0", creator.dialogButtonPanel.transform, "Add Dialog (box 1)").onClick.AddListener(() => creator.addDialogItem(0));
        UIButton("AddDialogBox1", creator.dialogButtonPanel.transform, "Add Dialog (box 2)").onClick.AddListener(() => creator.addDialogItem(1));
        creator.dialogPanel.SetActive(false);

        creator.bossFightPanel = UI("BossFightPanel", canvas.transform);
        creator.bossFightText = Label("BossFightText", creator.bossFightPanel.transform, "").gameObject;
        // The boss names follow the order of the gameplay scene's bossPrefabs array.
        foreach (string boss in new[] { "BlockBoss", "SwingBoss", "TargetBoss", "TriLevelBoss" }) {
            GameObject row = UI(boss + "ListItem", creator.bossFightPanel.transform);
            BossListItem item = row.AddComponent<BossListItem>();
            item.bossName = boss;
            // UIButton puts the Button on the Label's GameObject, so GetComponent<Text> on the
            // button finds the row's text.
            Button button = UIButton("BossName", row.transform, "");
            button.onClick.AddListener(item.updateBossName);
            item.bossNameText = button.GetComponent<Text>();
        }
        creator.bossFightPanel.SetActive(false);

        creator.tutorialPanel = UI("TutorialPanel", canvas.transform);
        creator.tutorialText = Label("TutorialText", creator.tutorialPanel.transform, "").gameObject;
        // The names match the four tutorial panels that the gameplay scene builds.
        foreach (string tutorial in new[] { "SwipeTutorial", "TapTutorial", "BoostTutorial", "CombatTutorial" }) {
            GameObject row = UI(tutorial + "ListItem", creator.tutorialPanel.transform);
            TutorialListItem item = row.AddComponent<TutorialListItem>();
            item.tutorialName = tutorial;
            Button button = UIButton("TutorialName", row.transform, "");
            button.onClick.AddListener(item.updateTutorialName);
            item.tutorialNameText = button.GetComponent<Text>();
        }
        creator.tutorialPanel.SetActive(false);

        // Template rows for LevelCreator. Each is a standalone object with no parent, and its
        // listeners are bound to its own list item component.
        creator.levelSectionsListPrefab = SectionRowPrefab();
        creator.dialogListPrefab = DialogRowPrefab();
        creator.levelListPrefab = LevelRowPrefab();

        // Unlike in the gameplay scene, the pools are added after everything else here.
        AddPools();
    }

    /// <summary>A UI node parented with its local values kept (as the scroll view package makes them).</summary>
    static GameObject UI(string name, Transform parent) => SafeOperations.NewGameObject(name, parent);

    /// <summary>
    /// Returns the Button, which shares its GameObject with the Label's Text.
    /// </summary>
    static Button UIButton(string name, Transform parent, string text) =>
        Label(name, parent, text).gameObject.AddComponent<Button>();

    static GameObject SectionRowPrefab() {
        // Built with new GameObject and no parent, unlike the UI nodes that the panels use.
        GameObject row = new GameObject("LevelSectionListItem");
        LevelSectionListItem item = row.AddComponent<LevelSectionListItem>();
        item.sectionNameText = Label("SectionName", row.transform, "");
        UIButton("EditButton", row.transform, "Edit").onClick.AddListener(item.editSection);
        UIButton("DeleteButton", row.transform, "Delete").onClick.AddListener(item.deleteSection);
        return Done(row);
    }

    static GameObject DialogRowPrefab() {
        GameObject row = new GameObject("DialogListItem");
        DialogListItem item = row.AddComponent<DialogListItem>();
        // The dialog text is an InputField on its own UI child, and each edit goes to
        // updateDialogText.
        item.dialogText = UI("DialogText", row.transform).AddComponent<InputField>();
        item.dialogText.onValueChanged.AddListener(item.updateDialogText);
        return Done(row);
    }

    static GameObject LevelRowPrefab() {
        GameObject row = new GameObject("LevelListItem");
        LevelListItem item = row.AddComponent<LevelListItem>();
        item.levelNameText = Label("LevelName", row.transform, "");
        // The whole row is the button, and a click calls loadLevel on the row's item.
        row.AddComponent<Button>().onClick.AddListener(item.loadLevel);
        return Done(row);
    }

    /// <summary>A row of the broadcast list: the name, a button that adds the broadcast to the level
    /// (`click BroadcastName:7` adds "Disable Guns").</summary>
    static LevelBroadcastListItem BroadcastRow(Transform parent, LevelCreator creator, string name) {
        // name is a parameter, so each row's listener captures its own broadcast name. The row's
        // text starts empty and is filled later by setBroadcastNameText.
        GameObject row = UI("LevelBroadcastListItem", parent);
        LevelBroadcastListItem item = row.AddComponent<LevelBroadcastListItem>();
        item.broadcastNameText = Label("BroadcastName", row.transform, "");
        item.broadcastNameText.gameObject.AddComponent<Button>().onClick.AddListener(() => creator.addLevelBroadcast(name));
        return item;
    }
}
