/*
 * Loads the current level's text file, parses it, and walks its sections one at a time, starting
 * play, dialogs, tutorials, pauses or bosses for each. Start applies the skip-story option, calls
 * LoadLevel and opens a LevelSessionController session with the level's fragment count and time
 * limit. LoadLevel either plays a matching cutscene timeline or, on a restart or when there is no
 * cutscene, starts the level directly; StartLevel then waits one second before loading the first
 * section. Each section ends when an "End Section" message arrives or when an interval's timer
 * calls StartNextWithoutMessage, and the index moves on until it passes the last section, which
 * calls EndLevel.
 */
using DG.Tweening;
using Firebase.Analytics;
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using com.ootii.Messages;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, like the other singletons this class calls.
    /// </summary>
    public static LevelManager Instance;

    /// <summary>
    /// Index into level.levelSections of the section being played; it is copied to GameManager on
    /// every advance so a restart can resume from it.
    /// </summary>
    public int currentSectionIndex;
    private Level level;

    /// <summary>
    /// Used only by the obstacles case, which reads its position as the start point for generation.
    /// </summary>
    GameObject player;

    /// <summary>
    /// Boss prefabs, matched to a section by GameObject name.
    /// </summary>
    public GameObject[] bosses;

    /// <summary>
    /// Cutscene timelines, matched to the level's levelCutScene by asset name.
    /// </summary>
    public TimelineAsset[] timelines;
    public PlayableDirector director;

    bool storyEnabled = true;

    // Use this for initialization
    void Start()
    {
        Instance = this;
        // A stored value of exactly 1 skips story dialogs; a missing value reads as 0 and keeps
        // them.
        int skipStoryPlayerpref = PlayerPrefs.GetInt(OutRushConstants.Option.SKIPSTORYOPTION.ToString(), 0);
        if (skipStoryPlayerpref == 1)
        {
            storyEnabled = false;
        }
        else
        {
            storyEnabled = true;
        }

        // Runs before the session starts, since the level's fragment count and time limit are only
        // known after parsing.
        LoadLevel();

        LevelSessionController.Instance.startNewSession(level.totalNumberOfFragments, level.timeLimit);
    }

    /// <summary>
    /// Order matters here: parse, set the theme, strip dialogs, send the initial broadcasts, fade
    /// in, then start a cutscene or the level.
    /// </summary>
    public void LoadLevel()
    {
        // If no active object named "Player" exists, player stays null, and the obstacles case
        // later reads player.transform.
        if (GameObject.Find("Player") != null)
        {
            player = GameObject.Find("Player");
        }        

        // Resource path built from the current level's file name, for example "Levels/" followed
        // by that name.
        string path = "Levels/" + GameManager.Instance.currentLevel.fileName;
        string levelText = ResourceLoader.LoadResourceTextfile(path);

        level = LevelParser.LoadLevel(levelText);

        ThemeController.Instance.setTheme(level.startingTheme);

        // Dialog sections are dropped when story is turned off or the level is being retried,
        // except in tutorial levels, which keep every section.
        if (!storyEnabled || GameManager.Instance.retries > 0)
        {
            if (!level.tutorial)
            {
                for (int i = 0; i < level.levelSections.Count; i++)
                {
                    if (level.levelSections[i].sectionType == "dialog")
                    {
                        // After a removal, i-- keeps the loop on the same index, which now holds
                        // the next section. With [dialog, dialog, obstacles], both dialogs go and
                        // obstacles ends up at index 0.
                        level.levelSections.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        // Messages listed by the level file, sent once in file order before any section begins.
        if (level.initialMessageBroadcasts != null)
        {
            for (int i = 0; i < level.initialMessageBroadcasts.Count; i++)
            {
                Debug.Log("broadcasting " + level.initialMessageBroadcasts[i]);
                MessageDispatcher.SendMessage(level.initialMessageBroadcasts[i]);
            }
        }

        // The fade callback is empty, so nothing waits for the fade to finish.
        FaderManager.Instance.FadeIn(() => { });

        // Start the level's cut scene if one is specified.
        if (level.levelCutScene != string.Empty)
        {
            // If you are not restarting. (first time) then start normal game.
            if (!GameManager.Instance.restartingLevel)
            {
                // Every timeline whose name matches is assigned and played; if none matches,
                // nothing plays. This branch calls neither StartLevel nor StartLevelMusic, and
                // both stay public.
                for (int i = 0; i < timelines.Length; i++)
                {
                    if (level.levelCutScene == timelines[i].name)
                    {
                        director.playableAsset = timelines[i];
                        director.Play();
                    }
                }
            }
            // if you are restarting, load the games starting point before the restart. 
            // enough sections are activated to start processing sections from where the player is currently at.
            else
            {
                // On a tutorial restart, the messages of sections 0 through the saved index are
                // sent again in order, for example sections 0, 1 and 2 for a saved index of 2.
                // Tutorial levels skip the dialog stripping, so the saved index still points at
                // the same section.
                if (level.tutorial)
                {
                    currentSectionIndex = GameManager.Instance.currentSectionIndex;

                    // The loop requires the saved index to be less than the section count.
                    for (int i = 0; i < currentSectionIndex + 1; i++)
                    {
                        if (level.levelSections[i].broadcastMessages != null)
                        {
                            for (int j = 0; j < level.levelSections[i].broadcastMessages.Count; j++)
                            {
                                Debug.Log("broadcasting " + level.levelSections[i].broadcastMessages[j]);
                                MessageDispatcher.SendMessage(level.levelSections[i].broadcastMessages[j]);
                            }
                        }
                    }
                }

                // Same start-up values as the no-cutscene branch below: 250 for both background
                // distances and player speed 15.
                BackgroundGenerator.Instance.GenerationDistance = 250;
                BackgroundGenerator.Instance.DestructionDistance = 250;
                PlayerController.Instance.setSpeed(15);
                StartLevelMusic();
                StartLevel();
            }
        }

        // if no level animation was specified, start the level straight away
        if (level.levelCutScene == string.Empty)
        {
            // Same tutorial replay as the restart branch, here applied whenever the level has no
            // cutscene.
            if (level.tutorial)
            {
                currentSectionIndex = GameManager.Instance.currentSectionIndex;

                for (int i = 0; i < currentSectionIndex + 1; i++)
                {
                    if (level.levelSections[i].broadcastMessages != null)
                    {
                        for (int j = 0; j < level.levelSections[i].broadcastMessages.Count; j++)
                        {
                            Debug.Log("broadcasting " + level.levelSections[i].broadcastMessages[j]);
                            MessageDispatcher.SendMessage(level.levelSections[i].broadcastMessages[j]);
                        }
                    }
                }
            }
            BackgroundGenerator.Instance.GenerationDistance = 250;
            BackgroundGenerator.Instance.DestructionDistance = 250;
            PlayerController.Instance.setSpeed(15);
            StartLevelMusic();
            StartLevel();
        }
    }



    /// <summary>
    /// Public hook that passes a speed straight to the player controller.
    /// </summary>
    public void SetPlayerSpeed(int speed)
    {
        PlayerController.Instance.setSpeed(speed);
    }

    /// <summary>
    /// Logs level-start analytics, plus tutorial-begin for tutorial levels, shows the gameplay UI
    /// and sends "Enable Controls".
    /// </summary>
    public void StartLevel()
    {
        FirebaseAnalytics.LogEvent(
  FirebaseAnalytics.EventLevelStart,
  FirebaseAnalytics.ParameterLevelName,
  level.name);

        if (level.tutorial)
        {
            FirebaseAnalytics.LogEvent(
        FirebaseAnalytics.EventTutorialBegin,
        FirebaseAnalytics.ParameterLevelName,
        level.name);
        }

        UIManager.Instance.showGamePlayUI(true);
        //start the player
        MessageDispatcher.SendMessage("Enable Controls");
        // Invoke looks the method up by name, so renaming StartSections breaks this delay
        // silently; the first section loads one second after controls are enabled.
        Invoke("StartSections", 1f);
    }

    public void StartLevelMusic()
    {
        AudioPlayer.Instance.playMusic(level.startingMusic);
    }

    /// <summary>
    /// Begins at currentSectionIndex, which is 0 on a first play and the saved index on a tutorial
    /// restart.
    /// </summary>
    void StartSections()
    {
        LoadSection(currentSectionIndex);
    }

    /// <summary>
    /// Records the section index, sends the section's broadcasts, switches camera, then starts the
    /// section by its type string; an unknown type does nothing and the level waits for an "End
    /// Section" message.
    /// </summary>
    void LoadSection(int sectionIndex)
    {
        // Stored before the section runs, so a restart during this section resumes here.
        GameManager.Instance.setCurrentSection(sectionIndex);

        LevelSection section = level.levelSections[sectionIndex];

        if (section.broadcastMessages != null)
        {
            for (int i = 0; i < section.broadcastMessages.Count; i++)
            {
                Debug.Log("broadcasting " + section.broadcastMessages[i]);
                MessageDispatcher.SendMessage(section.broadcastMessages[i]);
            }
        }

        CameraController.Instance.ChangeCamera(section.camera);

        switch (section.sectionType)
        {
            case "bossFight":
                MessageDispatcher.SendMessage("Show Game UI");
                // Every boss prefab whose name matches is spawned at the world origin.
                for (int i = 0; i < bosses.Length; i++)
                {
                    if (bosses[i].name == section.boss.bossName)
                    {
                        Instantiate(bosses[i], Vector3.zero, Quaternion.identity);
                    }
                }
                break;
            case "obstacles":
                MessageDispatcher.SendMessage("Show Game UI");
                // A level counts as timed for obstacle generation when its time limit is above 0.
                bool timed = false;

                if (level.timeLimit > 0)
                {
                    timed = true;
                }

                // True only when no earlier section is an obstacles section. For [dialog,
                // obstacles, interval, obstacles] at index 3, the scan checks index 2 (interval),
                // then index 1 (obstacles), and sets it to false.
                bool firstSequence = true;
                if (sectionIndex > 0)
                {
                    for (int i = sectionIndex - 1; i > -1; i--)
                    {
                        if (level.levelSections[i].sectionType == "obstacles")
                        {
                            firstSequence = false;
                            break;
                        }
                    }
                }

                // The player's current position becomes the origin for this batch of obstacles and
                // is also stored in GameManager.
                Vector3 currentInitialPlayerPosition = player.transform.position;

                ObstacleGenerator2.Instance.setObstaclesToGenerate(section.obstacles, currentInitialPlayerPosition, timed, firstSequence, level.tutorial);
                GameManager.Instance.setCurrentInitialPlayerPosition(currentInitialPlayerPosition);
                break;

            case "dialog":
                // Dialog sections pause the elapsed-time timer and hide the game UI before the
                // dialog session starts.
                MessageDispatcher.SendMessage("Pause Timer");
                MessageDispatcher.SendMessage("Hide Game UI");
                GameObject.Find("DialogManager").GetComponent<DialogManager>().InitialiseDialogSession(section.dialogs);
                break;
            case "tutorial":
                MessageDispatcher.SendMessage("Hide Game UI");
                GameObject.Find("TutorialManager").GetComponent<TutorialManager>().InitialiseTutorial(section.tutorial);
                break;
            // An interval section advances on its own after intervalTime seconds through
            // StartNextWithoutMessage, without waiting for "End Section".
            case "interval":
                MessageDispatcher.SendMessage("Hide Game UI");
                Invoke("StartNextWithoutMessage", section.intervalTime);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the game UI again, advances one section, and ends the level once the index has passed
    /// the last section.
    /// </summary>
    public void StartNextWithoutMessage()
    {
        MessageDispatcher.SendMessage("Show Game UI");
        currentSectionIndex++;
        GameManager.Instance.currentSectionIndex = currentSectionIndex;
        // True when the new index equals the section count: with 4 sections, moving from 3 to 4
        // gives 5 > 4 and ends the level.
        if (currentSectionIndex + 1 > level.levelSections.Count)
        {
            EndLevel();
        }
        else
        {
            LoadSection(currentSectionIndex);
        }
    }


    /// <summary>
    /// Handler for "End Section"; same advance as StartNextWithoutMessage but without sending "Show
    /// Game UI".
    /// </summary>
    public void StartNextSection(IMessage message)
    {
        currentSectionIndex++;
        GameManager.Instance.currentSectionIndex = currentSectionIndex;
        if (currentSectionIndex + 1 > level.levelSections.Count)
        {
            EndLevel();
        }
        else
        {
            LoadSection(currentSectionIndex);
        }
    }

    /// <summary>
    /// Logs level-end analytics with the retry count, plus tutorial-complete for tutorial levels.
    /// </summary>
    void EndLevel()
    {
        FirebaseAnalytics.LogEvent(
          FirebaseAnalytics.EventLevelEnd,
        new Parameter(FirebaseAnalytics.ParameterLevelName, level.name),
          new Parameter(OutRushConstants.PARAMETER_NUMBER_OF_RETRIES, GameManager.Instance.retries)
          );

        if (level.tutorial)
        {
            FirebaseAnalytics.LogEvent(
                FirebaseAnalytics.EventTutorialComplete,
                new Parameter(FirebaseAnalytics.ParameterLevelName, level.name),
                new Parameter(OutRushConstants.PARAMETER_NUMBER_OF_RETRIES, GameManager.Instance.retries)
                );
        }

        // Stops both timers and hides the UI before the exit animation.
        MessageDispatcher.SendMessage("Pause Timer");
        MessageDispatcher.SendMessage("Pause Count Down");
        MessageDispatcher.SendMessage("Hide Game UI");

        // The saved index goes back to 0, so a later restart starts from the first section.
        GameManager.Instance.currentSectionIndex = 0;

        // The completion screen is shown from the boost-out callback; which screen depends on
        // whether the level is a tutorial.
        PlayerController.Instance.PerformBoostOut(() =>
        {
            if (level.tutorial)
            {
                UIManager.Instance.showTutorialCompleteScreen(true);
            }
            else
            {
                UIManager.Instance.showChallengeCompleteScreen(true);
            }
        });

        // Written in this call, not inside the callback, under the level name followed by
        // "Complete".
        PlayerPrefs.SetInt(GameManager.Instance.currentLevel.levelName + "Complete", 1);
    }

    public void EndGameAndShowCredits()
    {
        GameManager.Instance.showCredits();
    }

    public Level GetLevel()
    {
        return level;
    }

    /// <summary>
    /// Listens for "End Section" only while enabled, so a disabled manager does not advance
    /// sections.
    /// </summary>
    private void OnEnable()
    {
        MessageDispatcher.AddListener("End Section",
            StartNextSection, true);
    }

    private void OnDisable()
    {
        MessageDispatcher.RemoveListener("End Section",
            StartNextSection, true);
    }

    /// <summary>
    /// Clears the dispatcher's listeners when this object is destroyed, in addition to the single
    /// removal in OnDisable.
    /// </summary>
    void OnDestroy()
    {
        MessageDispatcher.ClearListeners();
    }
}
