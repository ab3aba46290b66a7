/*
 * Runs the level editor. It loads a level from a JSON resource, lists its sections and opens one
 * panel per section type. It lets obstacles be placed, moved and removed, then writes the level
 * back to a JSON file. currentIndex names the section being edited and every section method reads
 * it, so editSection must set it first. After any obstacle change the list is sorted by z,
 * neighbour gaps are recomputed and every preview is respawned, which keeps each preview's stored
 * index equal to its list position.
 */
using HellTap.PoolKit;
using SimpleJSON;
using System;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelCreator : MonoBehaviour {

    public static LevelCreator Instance;
    public Level level;



    public GameObject levelSectionsListPrefab;
    public GameObject dialogListPrefab;
    public GameObject levelListPrefab;

    public GameObject levelSectionList;
    public GameObject dialogList;
    public GameObject bossFightText;
    public GameObject tutorialText;

    public GameObject levelList;
    

    public GameObject levelListPanel;
    public GameObject levelSectionsPanel;
    public GameObject sectionsPanel;
    public GameObject bossFightPanel;
    public GameObject tutorialPanel;
    public GameObject obstaclesPanel;
    public GameObject dialogPanel;
    public GameObject dialogButtonPanel;

    public InputField levelNameFromInput;

    public GameObject gameManager;


    [Header("editor cursor")]
    public GameObject editorCursor;

    /// <summary>
    /// Index into level.levelSections of the section open for editing.
    /// </summary>
    public int currentIndex = 0;

	/// <summary>
	/// Pool prefab name of the item shown on the cursor and placed by PlaceLevelItem; the cursor
	/// also checks it to lock the height.
	/// </summary>
	public string currentlySelectedObstacle = string.Empty;

    public Obstacle previouslyGeneratedObstacle;

    Pool levelItemsPool;
    Pool environmentPool;

    // Use this for initialization
    void Start () {


        // Instance is assigned in Start, so it is still null during other scene objects' Awake and
        // OnEnable.
        Instance = this;
        levelItemsPool = PoolKit.GetPool("LevelItemsPool");
        environmentPool = PoolKit.GetPool("EnvironmentPool");

    }

    void Update() {


    }


    public void LoadLevel (string levelName) {

		string jsonLevel = ResourceLoader.LoadResourceTextfile ("Levels/"+levelName);
		level = LevelParser.LoadLevel (jsonLevel);
        levelNameFromInput.text = level.name;
        updateLevelSectionsList();
        // The stored total is replaced by a fresh count of GreenGem obstacles.
        calculateTotalNumberofFragments();
        showLevelListPanel(false);

    }

    public void deleteSection(int sectionIndex) {
        clearUI();
        // The section rows are rebuilt after a removal because each row stores its position, and
        // every later section moves down by one.
        this.level.levelSections.RemoveAt(sectionIndex);
        updateLevelSectionsList();
    }
    public void editSection(int sectionIndex) {
        clearUI();

        currentIndex = sectionIndex;
        // Section types are matched as exact strings; an unknown type leaves every panel hidden
        // after clearUI.
        if (level.levelSections[sectionIndex].sectionType == "obstacles") {
            // The camera returns to the start of the track, and obstacle previews are respawned
            // for this section.
            LevelEditorTouchController.Instance.resetCameraPosition();
            gameManager.SetActive(true);
            obstaclesPanel.SetActive(true);
            updateObstacleSection();


        } else if (level.levelSections[sectionIndex].sectionType == "dialog") {

            dialogPanel.SetActive(true);
            updateDialogList();
        } else if (level.levelSections[sectionIndex].sectionType == "bossFight") {

            bossFightPanel.SetActive(true);
            updateBossFightText();

        } else if (level.levelSections[sectionIndex].sectionType == "tutorial") {

            tutorialPanel.SetActive(true);
            updateTutorialText();
        }
    }

    void clearUI() {
        gameManager.SetActive(false);
        obstaclesPanel.SetActive(false);
        dialogPanel.SetActive(false);
        showLevelListPanel(false);
        bossFightPanel.SetActive(false);
        tutorialPanel.SetActive(false);
    }

    public void showLevelListPanel(bool show) {
        levelListPanel.SetActive(show);

        // The level list panel and the section list panel are shown alternately, never together,
        // and the level list is rebuilt on every call.
        levelSectionsPanel.SetActive(!show);

        updateLevelList();
    }

    public void showSectionsPanel(bool show) {
        clearUI();
        sectionsPanel.SetActive(show);
    }

    public void addLevelBroadcast(string broadcast) {
        level.initialMessageBroadcasts.Add(broadcast);

    }
    public void addLevelSection(string sectionType) {
        LevelSection levelSection = new LevelSection();
        levelSection.sectionType = sectionType;
        level.levelSections.Add(levelSection);
        updateLevelSectionsList();
        showSectionsPanel(false);
    }

    public void addDialogItem(int dialogPosition) {
        Dialog dialog = new Dialog();
        dialog.dialogBox = dialogPosition;
        dialog.dialogText = string.Empty;
        //set default character name
        dialog.characterName = string.Empty;

        // A null dialog list is created on the first add.
        if(level.levelSections[currentIndex].dialogs == null) {
            this.level.levelSections[currentIndex].dialogs = new List<Dialog>();
        }
        
        level.levelSections[currentIndex].dialogs.Add(dialog);
        updateDialogList();
    }

   

    

    public void SelectLevelItemToAdd(string obstacleName) {
        //destroy previous cursor items
        for (int i = 0; i < editorCursor.transform.childCount; i++) {
            levelItemsPool.Despawn(editorCursor.transform.GetChild(i).gameObject);
        }

        levelItemsPool.SpawnGO(obstacleName,editorCursor.transform.position,
                               Quaternion.identity, editorCursor.transform);

        currentlySelectedObstacle = obstacleName;
    }

    public void PlaceLevelItem() {


        Obstacle newObstacle = new Obstacle();
        newObstacle.obstacleType = currentlySelectedObstacle;
        // Height is stored twice: inside the position vector and as obstacleHeight.
        newObstacle.obstaclePosition = editorCursor.transform.position;
        newObstacle.obstacleHeight = editorCursor.transform.position.y;
        newObstacle.distanceToNextObstacle = 0;
        if (this.level.levelSections[currentIndex].obstacles == null) {
            this.level.levelSections[currentIndex].obstacles = new List<Obstacle>();
        }
        this.level.levelSections[currentIndex].obstacles.Add(newObstacle);
        // Sorting must come before the distance pass, because distances are taken between
        // neighbours in the list.
        sortObstaclesAccordingToPosition();
        calculateDistancesBetweenObstacles();
        updateObstacleSection();
    }

    public void sortObstaclesAccordingToPosition() {
        // OrderBy is stable, so obstacles at the same z keep their previous order.
        List<Obstacle> sortedObstacles = this.level.levelSections[currentIndex].obstacles.OrderBy(o => o.obstaclePosition.z).ToList();

        this.level.levelSections[currentIndex].obstacles = sortedObstacles;
    }

    public void calculateTotalNumberofFragments() {
        int totalFragments = 0;

        if (level.levelSections != null && this.level.levelSections.Count > 0) {
            for (int i = 0; i < this.level.levelSections.Count; i++) {

                if (this.level.levelSections[i].obstacles != null) {
                    for (int j = 0; j < this.level.levelSections[i].obstacles.Count; j++) {
                        // Only obstacles typed GreenGem count; two sections holding 3 and 2 gems
                        // give a total of 5.
                        if (this.level.levelSections[i].obstacles[j].obstacleType == "GreenGem") {
                            totalFragments++;
                        }
                    }
                }
            }
        }



        this.level.totalNumberOfFragments = totalFragments;
    }

    public void calculateDistancesBetweenObstacles() {


        // Each obstacle gets the z gap to the next one: for z 0, 5 and 12 the first two get 5 and
        // 7, and the last keeps whatever value it had.
        for (int i = 0; i < level.levelSections[currentIndex].obstacles.Count; i++) {
            if (i == 0) {
                continue;
            } else {
                level.levelSections[currentIndex].obstacles[i - 1].distanceToNextObstacle = level.levelSections[currentIndex].obstacles[i].obstaclePosition.z - level.levelSections[currentIndex].obstacles[i - 1].obstaclePosition.z;
            }
        }
    }

    public void updateDialogItem(int index, string text) {
        // index is the row's position in the current section's dialog list, as set by
        // updateDialogList.
        level.levelSections[currentIndex].dialogs[index].dialogText = text;
    }

    public void updateLevelName(string newName) {
        level.name = newName;

    }
    public void updateObstacleSection() {
        if (this.level.levelSections[currentIndex].obstacles == null) {
            this.level.levelSections[currentIndex].obstacles = new List<Obstacle>();
        }

        // The cursor preview comes from this same pool, so it is despawned here too, and the last
        // step spawns it again.
        levelItemsPool.DespawnAll();
        for (int i = 0; i < this.level.levelSections[currentIndex].obstacles.Count; i++) {

            GameObject newInstantiatedObject = levelItemsPool.SpawnGO(level.levelSections[currentIndex].obstacles[i].obstacleType, level.levelSections[currentIndex].obstacles[i].obstaclePosition, Quaternion.identity, null);

       


            EditorObstacleController editorObstacleController = newInstantiatedObject.GetComponent<EditorObstacleController>();
            // The stored index lets the touch controller map a dragged preview back to its entry
            // in this list.
            editorObstacleController.obstacleIndex = i;

        }

        SelectLevelItemToAdd(currentlySelectedObstacle);
       


    }

    void updateLevelSectionsList() {
        for (int i = 0; i < levelSectionList.transform.childCount; i++) {
            // Destroy takes effect at the end of the frame, so childCount stays the same while
            // this loop runs.
            Destroy(levelSectionList.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < level.levelSections.Count; i++) {
           GameObject levelButton =  Instantiate(levelSectionsListPrefab, Vector3.zero, Quaternion.identity, levelSectionList.transform);
            // Rows are labelled from 1, as in "1 obstacles", while the index passed along stays
            // zero-based.
            levelButton.GetComponent<LevelSectionListItem>().setSectionNameText((i + 1) + " " + level.levelSections[i].sectionType, i);
        }
    }

    void updateDialogList() {
        for (int i = 0; i < dialogList.transform.childCount; i++) {
            Destroy(dialogList.transform.GetChild(i).gameObject);
        }

        // A new dialog section has no dialog list yet.
        if (level.levelSections[currentIndex].dialogs == null) {
            this.level.levelSections[currentIndex].dialogs = new List<Dialog>();
        }

            for (int i = 0; i < level.levelSections[currentIndex].dialogs.Count; i++) {
            GameObject dialogItem = Instantiate(dialogListPrefab, Vector3.zero, Quaternion.identity, dialogList.transform);
            dialogItem.GetComponent<DialogListItem>().setDialogText(level.levelSections[currentIndex].dialogs[i].dialogText, i);
        }
    }

    void updateBossFightText() {
        if (this.level.levelSections[currentIndex].boss == null) {
            // A missing boss is created here; editSection does this before any boss row can call
            // setBossFight.
            this.level.levelSections[currentIndex].boss = new Boss();
        }

        this.bossFightText.GetComponent<Text>().text = level.levelSections[currentIndex].boss.bossName;

    }
    void updateTutorialText() {
        this.tutorialText.GetComponent<Text>().text = level.levelSections[currentIndex].tutorial;

    }  

    public void setBossFight(string bossType) {
        this.level.levelSections[currentIndex].boss.bossName = bossType;
        updateBossFightText();
    }

    public void setTutorial(string tutorialName) {
        this.level.levelSections[currentIndex].tutorial = tutorialName;
        updateTutorialText();

    }

    void updateLevelList() {

        for (int i = 0; i < levelList.transform.childCount; i++) {
            Destroy(levelList.transform.GetChild(i).gameObject);
        }

        // The rows come from GameManager's level catalog, so GameManager must have loaded its
        // levels before this panel opens.
        for (int i = 0; i < GameManager.Instance.levels.levels.Count(); i++) {
            GameObject levelItem = Instantiate(levelListPrefab, Vector3.zero, Quaternion.identity, levelList.transform);
            levelItem.GetComponent<LevelListItem>().levelNameText.text = GameManager.Instance.levels.levels[i].levelName;
            levelItem.GetComponent<LevelListItem>().fileName = GameManager.Instance.levels.levels[i].fileName;
        }
    }

    public void saveLevel () {

        

        calculateTotalNumberofFragments();



        // Empty fields get default music, theme and camera values before the level is serialized.
        if (level.startingMusic == string.Empty)
        {
            level.startingMusic = "ReBirth";

        }


        if (level.startingTheme == string.Empty) {

            level.startingTheme = "RetroWave";

        }

        if(level.timeLimit != 0) {

        } else {
            level.timeLimit = 0;

        }

        for(int i = 0; i < level.levelSections.Count; i++) {
            if(level.levelSections[i].camera == null || level.levelSections[i].camera == string.Empty) { 
            level.levelSections[i].camera = "Normal";
            }

        }


        // JsonUtility serializes only the public or serializable fields of Level and its section
        // objects.
        string levelJson = JsonUtility.ToJson(level);
        
        print(levelJson);
        // The path is relative to the working directory, which in the Unity editor is the project
        // folder; FileMode.Create overwrites any file with the same level name.
        string filePath = "Assets/Resources/Levels/" + this.level.name+".json";

        using (FileStream fs = new FileStream(filePath, FileMode.Create)) {
            using (StreamWriter writer = new StreamWriter(fs)) {

                writer.Write(levelJson);

            }
        }


    }
}
