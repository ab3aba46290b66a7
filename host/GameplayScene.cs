/*
 * Builds the gameplay scene entirely in code, creating GameObjects and adding and wiring the
 * game's components rather than loading them from a scene file. BuildGameplayScene runs from top
 * to bottom. It adds the pools, then builds the craft, camera rig, generators, audio, input, UI
 * screens, dialog and tutorial canvases, and finally the LevelManager. The small static helpers
 * make nodes, UI elements, placeholder audio clips, camera presets, themes and timelines. The boss
 * builders assemble four boss prefabs, which are cached in the static bossPrefabs field and reused
 * on later builds.
 */
using System;
using EZCameraShake;
using Funly.SkyStudio;
using HellTap.PoolKit;
using InControl;
using TMPro;
using UI.ThreeDimensional;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene: the craft, its camera rig, the generators and themes, the level manager with
/// the bosses and cut scenes, the touch controls and the UI panels. Buttons (`click NAME` raises
/// their onClick): RetryButton, FailedMenuButton (game over); NextLevelButton, CompleteRetryButton,
/// CompleteMenuButton, LeaderboardButton (challenge complete); TutorialNextButton, TutorialMenuButton
/// (tutorial complete); ResumeButton (pause menu); SkipDialogButton. Touch buttons (buttons option,
/// screen pixels from the bottom left): UpButton (40,480), DownButton (40,120), RotateButton
/// (760,840), BoostButton (760,480), ShootButton (760,120), each 280 square.
/// </summary>
public static partial class Scenes {
    /// <summary>The boss prefabs, built once (a scene load keeps prefabs).</summary>
    static GameObject[] bossPrefabs;

    /// <summary>
    /// The order of construction matters here. Later assignments and lambdas capture earlier locals
    /// such as player, audio, input and levels, so any node that another component points at must
    /// be built first. This method sets references and starting values; the game logic lives in the
    /// components themselves.
    /// </summary>
    static void BuildGameplayScene() {
        // Runs before GTheme below. GTheme looks for a scene object named EnvironmentPool with
        // GameObject.Find, and falls back to a new empty GameObject named after the rock when
        // there is no such object or it lacks that prefab.
        AddPools();
        // Index 0 is the lowest lane and 2 the highest, and the player starts on Lower. The same
        // three values are built again for the boss modules and arms, so each part lines up with a
        // lane.
        float[] lanes = { Lower, Middle, Upper };

        // The craft: the root moves and banks, its child element rolls and takes the hits.
        GameObject player = Node("Player", null, new Vector3(0, Lower, 0));
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        PlayerController craft = player.AddComponent<PlayerController>();
        craft.elevations = lanes;
        GameObject body = Node("PlayerBody", player.transform);
        // The body copies the root's layer, so the collider that actually takes hits is on the
        // Player layer too.
        body.layer = player.layer;
        Box(body, Vector3.zero, new Vector3(1.5f, 0.6f, 2));
        // A kinematic Rigidbody with gravity off lets the body's collider take part in Unity
        // collision and trigger events while physics never moves it.
        Rigidbody rb = body.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.isKinematic = true;
        body.AddComponent<PlayerCollisionController>();
        craft.childElement = body;
        // The shaker hangs under PlayerBody, so its offsets move only the visual layers beneath it
        // (CraftShake, VirtualRotation, Craft) and never displace the collider on PlayerBody
        // itself.
        PlayerShakeController shake = player.AddComponent<PlayerShakeController>();
        shake.shakerInstance = Node("CraftShake", body.transform).AddComponent<CameraShaker>();
        shake.shakeMagnitude = 0.3f;
        shake.shakeRoughness = 1;
        shake.fadeInTime = 1;
        // VirtualRotation is a child of the shaker, so the shake offsets and this layer's rotation
        // combine on the visible Craft mesh.
        craft.virtualRotationLayer = Node("VirtualRotation", shake.shakerInstance.transform);
        Mesh(Node("Craft", craft.virtualRotationLayer.transform)).transform.localScale = new Vector3(1.5f, 0.4f, 2);
        // The boost particles sit 1.5 units behind the root on z. They are set to loop, so they
        // keep emitting for as long as the system plays.
        craft.boostParticles = Node("BoostParticles", player.transform, new Vector3(0, 0, -1.5f)).AddComponent<ParticleSystem>();
        craft.boostParticles.loop = true;
        PlayerGunController guns = player.AddComponent<PlayerGunController>();
        // Two muzzles sit 0.8 units either side of centre and 2.5 ahead on z. They are children of
        // the root, not of the rolling body, so they follow lane changes but not the roll.
        guns.gunPosition1 = Node("GunPosition1", player.transform, new Vector3(-0.8f, 0, 2.5f)).transform;
        guns.gunPosition2 = Node("GunPosition2", player.transform, new Vector3(0.8f, 0, 2.5f)).transform;

        // Camera rig: the root keeps the player's z, a shaker under it, the camera with its presets.
        GameObject rig = Node("CameraRoot");
        CameraRootController rootController = rig.AddComponent<CameraRootController>();
        rig.AddComponent<FollowPlayerScript>();
        rootController.shakerInstance = Node("CameraShake", rig.transform).AddComponent<CameraShaker>();
        rootController.shakeMagnitude = 0.4f;
        rootController.shakeRoughness = 1;
        rootController.fadeInTime = 2;
        // Each preset is a name, a local position, an Euler rotation and a field of view. The
        // landscape presets sit closer with narrower views: for example, Normal is (0,9,-16) at 70
        // in portrait and (0,8,-14) at 55 in landscape.
        CameraController.CameraSettings[] portrait = {
            Cam("Normal", new Vector3(0, 9, -16), new Vector3(15, 0, 0), 70), Cam("End", new Vector3(0, 5, -24), new Vector3(5, 0, 0), 60),
            Cam("Boss", new Vector3(0, 10, -20), new Vector3(12, 0, 0), 75), Cam("Side", new Vector3(-20, 8, 4), new Vector3(10, 80, 0), 70) };
        CameraController.CameraSettings[] landscape = {
            Cam("Normal", new Vector3(0, 8, -14), new Vector3(15, 0, 0), 55), Cam("End", new Vector3(0, 5, -20), new Vector3(4, 0, 0), 50),
            Cam("Boss", new Vector3(0, 9, -18), new Vector3(10, 0, 0), 60), Cam("Side", new Vector3(-18, 7, 4), new Vector3(8, 80, 0), 55) };
        // The camera starts on the portrait Normal preset at index 0, so its first placement
        // matches the set that cameras holds below.
        Camera camera = MainCamera(rootController.shakerInstance.transform, portrait[0].position);
        camera.transform.localEulerAngles = portrait[0].rotation;
        camera.fieldOfView = portrait[0].FOV;
        CameraController cameras = camera.gameObject.AddComponent<CameraController>();
        cameras.portraitCameras = portrait;
        cameras.landScapeCameras = landscape;
        // cameras refers to the same array as portraitCameras rather than a copy, so a change to
        // an element through one is seen through the other.
        cameras.cameras = portrait;

        // Track, obstacles and scenery generated ahead of the player.
        FloorGenerator floor = On<FloorGenerator>("FloorGenerator");
        floor.player = player;
        floor.GenerationDistance = 300;
        floor.DestructionDistance = 60;
        ObstacleGenerator2 obstacles = On<ObstacleGenerator2>("ObstacleGenerator");
        obstacles.player = player;
        obstacles.GenerationDistance = 150;
        obstacles.DestructionDistance = 30;
        BackgroundGenerator background = On<BackgroundGenerator>("BackgroundGenerator");
        background.player = player;
        background.GenerationDistance = 200;
        background.DestructionDistance = 100;
        ThemeController themes = On<ThemeController>("ThemeController");
        // The sky controller is a separate node handed to ThemeController, not a component on the
        // same object.
        themes.skySystemController = On<TimeOfDayController>("SkySystem");
        // There are two themes, RetroWave first and Ocean second. The last two arguments become
        // generationHeight and generationDepth: 5 and 25 for RetroWave, 0 and 35 for Ocean.
        themes.themes = new[] { GTheme("RetroWave", "CanyonRock", 5, 25), GTheme("Ocean", "OceanRock", 0, 35) };
        GameObject particles = Node("BackGroundParticles");
        // Only the dust system is handed to BackGroundParticlesController. The streak system is
        // created and started by Ambient on its own.
        particles.AddComponent<BackGroundParticlesController>().backgroundParticles = Ambient("DustParticles", particles.transform);
        Ambient("StreakParticles", particles.transform);
        // The flare is placed 80 up and 600 along z, at a brightness of 0.1.
        LensFlare flare = Node("LensFlare", null, new Vector3(0, 80, 600)).AddComponent<LensFlare>();
        flare.brightness = 0.1f;
        flare.gameObject.AddComponent<LensFlareController>();
        On<LevelSessionController>("LevelSessionController");
        On<HapticFeedbackController>("HapticFeedbackController");

        // Sound: the layers AudioPlayer plays on and a blank clip for each sound it plays.
        AudioPlayer audio = On<AudioPlayer>("AudioPlayer");
        // This local helper captures audio. Each layer is a child AudioSource of the AudioPlayer
        // node with playOnAwake off, so nothing sounds at load. Of the seven layers, only
        // MusicLayer and SoundEffectsLoopLayer loop.
        AudioSource Layer(string name, bool loop) {
            AudioSource s = Node(name, audio.transform).AddComponent<AudioSource>();
            s.loop = loop;
            s.playOnAwake = false;
            return s;
        }
        audio.musicLayer = Layer("MusicLayer", true);
        audio.SoundEffectsLayer = Layer("SoundEffectsLayer", false);
        audio.SoundEffectsLayer2 = Layer("SoundEffectsLayer2", false);
        audio.SoundEffectsLoopLayer = Layer("SoundEffectsLoopLayer", true);
        audio.EnemySoundEffectsLayer = Layer("EnemySoundEffectsLayer", false);
        audio.PitchSoundEffectsLayer = Layer("PitchSoundEffectsLayer", false);
        audio.PitchSoundEffectsLayer2 = Layer("PitchSoundEffectsLayer2", false);
        // Each sound field gets its own placeholder from Clip, so every field set here holds a
        // clip rather than null.
        audio.boostSound = Clip("Boost");
        audio.slowDownSound = Clip("SlowDown");
        audio.shootingSound = Clip("Shooting");
        audio.crashSound = Clip("Crash");
        audio.disruptorGun = Clip("DisruptorGun");
        audio.enemyDeath = Clip("EnemyDeath");
        audio.bossIntro = Clip("BossIntro");
        audio.textLoop = Clip("TextLoop");
        audio.greenGemCollection = Clip("GreenGemCollection");
        audio.wallDestruction = Clip("WallDestruction");
        audio.splat = Clip("Splat");
        audio.rampage = Clip("Rampage");
        audio.godlike = Clip("Godlike");
        audio.starSound = Clip("Star");
        audio.selectionSound = Clip("Selection");
        audio.startSectionSound = Clip("StartSection");

        // Touch input: the swipe area, or (buttons option) the on-screen buttons, in screen pixels.
        InputController input = On<InputController>("InputController");
        // Swipes map onto the D-pad directions and a tap onto Action4. That is the same target as
        // RotateButton, so a tap and the rotate button raise the same control.
        TouchSwipeControl swipe = On<TouchSwipeControl>("SwipeControl", input.transform);
        swipe.upTarget = TouchControl.ButtonTarget.DPadUp;
        swipe.downTarget = TouchControl.ButtonTarget.DPadDown;
        swipe.rightTarget = TouchControl.ButtonTarget.DPadRight;
        swipe.leftTarget = TouchControl.ButtonTarget.DPadLeft;
        swipe.tapTarget = TouchControl.ButtonTarget.Action4;
        input.touchSwipeControl = swipe;
        // This local helper captures input. Every button is a child of InputController with a 280
        // by 280 active area whose lower-left corner is (x, y).
        TouchButtonControl TouchButton(string name, TouchControl.ButtonTarget target, float x, float y) {
            TouchButtonControl b = On<TouchButtonControl>(name, input.transform);
            b.gameObject.AddComponent<Image>();
            b.target = target;
            b.activeArea = new Rect(x, y, 280, 280);
            return b;
        }
        // Worked layout: the right column spans y 120–400 (shoot), 480–760 (boost) and 840–1120
        // (rotate), with 80-pixel gaps. The left column puts down and up in the lower two of those
        // slots, at x 40–320.
        input.movementButtons = new[] {
            TouchButton("UpButton", TouchControl.ButtonTarget.DPadUp, 40, 480), TouchButton("DownButton", TouchControl.ButtonTarget.DPadDown, 40, 120) };
        input.rotateButton = TouchButton("RotateButton", TouchControl.ButtonTarget.Action4, 760, 840);
        input.boostButton = TouchButton("BoostButton", TouchControl.ButtonTarget.Action3, 760, 480);
        input.shootButton = TouchButton("ShootButton", TouchControl.ButtonTarget.Action1, 760, 120);
        // Holds the same five instances as the fields above, not new buttons, in the order up,
        // down, rotate, boost, shoot.
        input.touchButtonControls = new[] { input.movementButtons[0], input.movementButtons[1], input.rotateButton, input.boostButton, input.shootButton };

        // UI: the in-game panels and the three end screens under UIManager, the boost meter, pause.
        GameObject canvas = Panel("GameCanvas", null);
        // GameCanvas is active through Panel's default, while every screen placed under it is
        // created inactive.
        canvas.AddComponent<Canvas>();
        UIManager ui = On<UIManager>("UIManager");
        ui.gamePlayUI = Panel("GamePlayUI", canvas.transform, false);
        GameplayUIController hud = ui.gamePlayUI.AddComponent<GameplayUIController>();
        hud.gameVariablesPanel = Panel("GameVariablesPanel", ui.gamePlayUI.transform, false);
        // The cast holds because Panel creates each node with a RectTransform. gameplayPanel and
        // gameVariablesPanel are the same node, one as a transform and one as a GameObject.
        hud.gameplayPanel = (RectTransform)hud.gameVariablesPanel.transform;
        // The gameplay readout sits 150 up from its anchor; the timed readout below sits 500 up.
        hud.gameplayPanel.anchoredPosition = new Vector2(0, 150);
        hud.fragmentsCollected = Tmp("FragmentsCollectedText", hud.gameplayPanel, "0");
        hud.timeElapsed = Tmp("TimeElapsedText", hud.gameplayPanel, "0.00");
        hud.fragments = On<UIObject3D>("FragmentsIcon", hud.gameplayPanel);
        hud.clock = On<UIObject3D>("ClockIcon", hud.gameplayPanel);
        hud.timedVariablesPanel = Panel("TimedVariablesPanel", ui.gamePlayUI.transform, false);
        hud.timedModePanel = (RectTransform)hud.timedVariablesPanel.transform;
        hud.timedModePanel.anchoredPosition = new Vector2(0, 500);
        hud.itemsDestroyed = Tmp("ItemsDestroyedText", hud.timedModePanel, "0");
        hud.timeLeft = Tmp("TimeLeftText", hud.timedModePanel, "0.00");
        hud.items = On<UIObject3D>("ItemsIcon", hud.timedModePanel);
        hud.rampageClock = On<UIObject3D>("RampageClockIcon", hud.timedModePanel);
        BoostNotifierController boostMeter = On<BoostNotifierController>("BoostNotifier", canvas.transform);
        // Img with a fill of 0 makes a filled image that starts empty.
        boostMeter.boostNotifierImage = Img("BoostNotifierFill", boostMeter.transform, 0);

        ui.gameOverScreen = Panel("GameOverScreen", canvas.transform, false);
        ChallengeFailedUIController failed = ui.gameOverScreen.AddComponent<ChallengeFailedUIController>();
        // The failed screen's panel Image is fully transparent, with alpha 0.
        failed.challengeFailedPanel = ui.gameOverScreen.AddComponent<Image>();
        failed.challengeFailedPanel.color = new Color(0, 0, 0, 0);
        failed.challengeFailedLabel = Tmp("ChallengeFailedLabel", ui.gameOverScreen.transform, "Challenge Failed").gameObject;
        // tipText and tipsText are the same text object, one as the component and one as its
        // GameObject, and it starts hidden.
        failed.tipText = Tmp("TipText", ui.gameOverScreen.transform, "");
        failed.tipsText = failed.tipText.gameObject;
        failed.tipsText.SetActive(false);
        failed.toggleLayer = Panel("ToggleLayer", ui.gameOverScreen.transform, false);
        failed.buttonPanel = Panel("FailedButtonPanel", ui.gameOverScreen.transform);
        // The failed and complete screens each have Retry and Main Menu buttons that call the same
        // ButtonController methods. Only their GameObject names differ, which keeps each one
        // addressable by name.
        GButton("RetryButton", failed.buttonPanel.transform, "Retry", "RestartLevel");
        GButton("FailedMenuButton", failed.buttonPanel.transform, "Main Menu", "BackToMainMenu");

        ui.challengeCompleteScreen = Panel("ChallengeCompleteScreen", canvas.transform, false);
        ChallengeCompleteUIController complete = ui.challengeCompleteScreen.AddComponent<ChallengeCompleteUIController>();
        // The complete screen's panel is a CanvasGroup rather than an Image.
        complete.challengeCompletePanel = ui.challengeCompleteScreen.AddComponent<CanvasGroup>();
        Transform scores = ui.challengeCompleteScreen.transform;
        // The cast holds because Tmp builds on Panel, which gives every text node a RectTransform.
        complete.challengeCompleteTransform = (RectTransform)Tmp("ChallengeCompleteLabel", scores, "Challenge Complete").transform;
        complete.numberOfFragmentsCollectedText = Tmp("FragmentsScoreText", scores, "0");
        complete.timeElapsedText = Tmp("TimeScoreText", scores, "0");
        complete.totalScoreText = Tmp("TotalScoreText", scores, "0");
        // HighScoreText starts empty, while the other score texts start at 0.
        complete.highScoreText = Tmp("HighScoreText", scores, "");
        complete.newHighScoreTextLabel = Tmp("NewHighScoreLabel", scores, "New High Score!");
        complete.buttonPanel = Panel("CompleteButtonPanel", scores);
        GButton("NextLevelButton", complete.buttonPanel.transform, "Next Level", "NextLevel");
        GButton("CompleteRetryButton", complete.buttonPanel.transform, "Retry", "RestartLevel");
        GButton("CompleteMenuButton", complete.buttonPanel.transform, "Main Menu", "BackToMainMenu");
        GButton("LeaderboardButton", complete.buttonPanel.transform, "Leaderboard", "ShowLeaderBoards");

        ui.tutorialCompleteScreen = Panel("TutorialCompleteScreen", canvas.transform, false);
        Tmp("TutorialCompleteLabel", ui.tutorialCompleteScreen.transform, "Tutorial Complete");
        GButton("TutorialNextButton", ui.tutorialCompleteScreen.transform, "Next Level", "NextLevel");
        GButton("TutorialMenuButton", ui.tutorialCompleteScreen.transform, "Main Menu", "BackToMainMenu");

        PauseController pause = On<PauseController>("PauseController");
        pause.pauseMenu = Panel("PauseMenu", canvas.transform, false);
        Tmp("PausedLabel", pause.pauseMenu.transform, "Paused");
        // ResumeButton calls PauseController directly instead of going through the
        // ButtonController SendMessage route used by GButton.
        MenuButton("ResumeButton", pause.pauseMenu.transform, "Resume", Vector3.zero).onClick.AddListener(pause.ResumeGame);

        // Dialogs: the canvas shows while a dialog section runs; the text reveals letter by letter.
        DialogManager dialogs = On<DialogManager>("DialogManager");
        // The dialog canvas is a child of DialogManager and is created inactive. The box, text and
        // Next button are its children, so they hide along with it.
        dialogs.dialogCanvas = Panel("DialogCanvas", dialogs.transform, false).AddComponent<Canvas>();
        Img("DialogBox", dialogs.dialogCanvas.transform);
        Text dialogText = Label("DialogText", dialogs.dialogCanvas.transform, "");
        // DialogBoxAnimator sits on the text's own GameObject and gets the NextIndicator animator
        // from the same canvas.
        dialogs.dialogBoxAnimator1 = dialogText.gameObject.AddComponent<DialogBoxAnimator>();
        dialogs.dialogBoxAnimator1.nextIndicatorAnimator = On<Animator>("NextIndicator", dialogs.dialogCanvas.transform);
        // Routed to InputController, which already exists because input was built earlier in this
        // method.
        MenuButton("SkipDialogButton", dialogs.dialogCanvas.transform, "Next", Vector3.zero).onClick.AddListener(input.SkipDialogWithButtonControl);

        // Tutorials: one prompt each, shown by TutorialManager.InitialiseTutorial.
        TutorialManager tutorials = On<TutorialManager>("TutorialManager");
        // Each tutorial is an inactive panel under the tutorial canvas. TutorialManager receives
        // the panels' GameObjects, and each controller receives its own text and gesture children.
        tutorials.tutorialCanvas = Panel("TutorialCanvas", tutorials.transform, false).AddComponent<Canvas>();
        Transform tc = tutorials.tutorialCanvas.transform;
        SwipeTutorialController swipeTutorial = Panel("SwipeTutorial", tc, false).AddComponent<SwipeTutorialController>();
        swipeTutorial.swipeText = Tmp("SwipeText", swipeTutorial.transform, "");
        swipeTutorial.swipeAnimation = Gesture("SwipeAnimation", swipeTutorial.transform);
        TapTutorialController tapTutorial = Panel("TapTutorial", tc, false).AddComponent<TapTutorialController>();
        tapTutorial.tapText = Tmp("TapText", tapTutorial.transform, "");
        tapTutorial.tapAnimation = Gesture("TapAnimation", tapTutorial.transform);
        BoostTutorialController boostTutorial = Panel("BoostTutorial", tc, false).AddComponent<BoostTutorialController>();
        boostTutorial.instructionalText = Tmp("BoostText", boostTutorial.transform, "");
        // The boost tutorial is the only one with two gestures, one for each swipe direction.
        boostTutorial.swipeRightAnimation = Gesture("SwipeRightAnimation", boostTutorial.transform);
        boostTutorial.swipeLeftAnimation = Gesture("SwipeLeftAnimation", boostTutorial.transform);
        CombatTutorialController combatTutorial = Panel("CombatTutorial", tc, false).AddComponent<CombatTutorialController>();
        combatTutorial.combatText = Tmp("CombatText", combatTutorial.transform, "");
        combatTutorial.combatAnimation = Gesture("CombatAnimation", combatTutorial.transform);
        tutorials.SwipeTutorial = swipeTutorial.gameObject;
        tutorials.TapTutorial = tapTutorial.gameObject;
        tutorials.BoostTutorial = boostTutorial.gameObject;
        tutorials.CombatTutorial = combatTutorial.gameObject;

        // Last, so the others have started (and listen) when it starts the level.
        LevelManager levels = On<LevelManager>("LevelManager");
        // The director is added to LevelManager's own object. The timeline assets assigned below
        // are not bound to it here.
        levels.director = levels.gameObject.AddComponent<PlayableDirector>();
        // The cached prefabs are reused unless the array is missing or any entry equals null.
        // UnityEngine.Object's overloaded == also treats destroyed objects as null, so one
        // destroyed prefab triggers a rebuild of all four.
        if (bossPrefabs == null || Array.Exists(bossPrefabs, b => b == null))
            bossPrefabs = new[] { BlockBoss(), SwingBoss(), TargetBoss(), TriLevelBoss() };
        // The index order is Block, Swing, Target, TriLevel, the same order in which the level
        // editor lists the boss names.
        levels.bosses = bossPrefabs;
        // Index 0 is the intro and index 1 the ending. Each tuple pairs a signal time with the
        // LevelManager call made at it, reached through the captured levels local.
        levels.timelines = new[] {
            // The intro flies in slowly, starts the music, then the level at full speed.
            Cut("IntroCutScene", (0, () => levels.SetPlayerSpeed(5)), (1, levels.StartLevelMusic),
                (3, () => levels.SetPlayerSpeed(15)), (3, levels.StartLevel)),
            // The ending plays its dialog, then rolls the credits.
            Cut("GameEndCutScene", (0, () => levels.SetPlayerSpeed(10)), (0, levels.StartLevelMusic),
                (2, levels.StartLevel), (15, levels.EndGameAndShowCredits)) };
    }

    /// <summary>
    /// Returns the added component rather than the node; callers reach its GameObject or Transform
    /// through that component.
    /// </summary>
    static T On<T>(string name, Transform parent = null) where T : Component => Node(name, parent).AddComponent<T>();

    /// <summary>A UI node (RectTransform) under parent, active or not.</summary>
    static GameObject Panel(string name, Transform parent, bool active = true) {
        // Passing typeof(RectTransform) gives the object a RectTransform from the start, which the
        // RectTransform casts elsewhere in this file depend on.
        GameObject go = new GameObject(name, typeof(RectTransform));
        // With worldPositionStays false, the node keeps its local values and so sits at the
        // parent's origin. With a null parent it stays at the scene root.
        if (parent != null) go.transform.SetParent(parent, false);
        // Activity is set after parenting. An inactive panel also hides every child later added
        // under it.
        go.SetActive(active);
        return go;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent, string text) {
        // Builds on Panel, so each text is an active UI node with a RectTransform. Its string is
        // set once here.
        TextMeshProUGUI t = Panel(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>An image; a fill of 0..1 makes it a filled bar.</summary>
    static Image Img(string name, Transform parent, float fill = -1) {
        // The default fill of -1 marks a plain image, and any fill of 0 or more switches to the
        // filled type. For example, the boost meter passes 0 to start empty and Bars passes 1 to
        // start full.
        Image i = Panel(name, parent).AddComponent<Image>();
        if (fill >= 0) {
            i.type = Image.Type.Filled;
            i.fillAmount = fill;
        }
        return i;
    }

    /// <summary>A button whose event calls ButtonController's method of that name.</summary>
    static void GButton(string name, Transform parent, string text, string method) {
        Button b = MenuButton(name, parent, text, Vector3.zero);
        // ButtonController is added to the same GameObject that MenuButton returned the Button
        // for.
        ButtonController c = b.gameObject.AddComponent<ButtonController>();
        // SendMessage calls the named method on every component of the button's GameObject, which
        // here is the ButtonController just added. A misspelled method name is reported as an
        // error when the button is clicked, not when it is built.
        b.onClick.AddListener(() => c.SendMessage(method));
    }

    /// <summary>A tutorial's gesture animation (SwipeTutorialAnimationManager and its touch particles).</summary>
    static GameObject Gesture(string name, Transform parent) {
        // Calls Img with its default fill, so the gesture is a plain image. The Animator and
        // SwipeTutorialAnimationManager share its GameObject, and the touch particles are a child
        // node.
        GameObject go = Img(name, parent).gameObject;
        go.AddComponent<Animator>();
        go.AddComponent<SwipeTutorialAnimationManager>().touchParticles = Node("TouchParticles", go.transform).AddComponent<ParticleSystem>();
        return go;
    }

    static ParticleSystem Ambient(string name, Transform parent) {
        ParticleSystem p = Node(name, parent).AddComponent<ParticleSystem>();
        // Looping and started at once, so an ambient system runs from build time without any
        // controller starting it.
        p.loop = true;
        p.Play();
        return p;
    }

    /// <summary>
    /// A placeholder of one sample on one channel at 44100 Hz, not streamed, so each clip lasts
    /// 1/44100 of a second. Only the name tells the clips apart.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

    /// <summary>
    /// Every preset gets unit scale; only the name, position, rotation and field of view vary.
    /// </summary>
    static CameraController.CameraSettings Cam(string name, Vector3 position, Vector3 rotation, int fov) =>
        new CameraController.CameraSettings { name = name, position = position, rotation = rotation, scale = Vector3.one, FOV = fov };

    /// <summary>A theme whose environment prefab is the environment pool's object of that name.</summary>
    static ThemeController.Theme GTheme(string name, string rock, int height, int depth) {
        // Searches the scene by name, and GameObject.Find skips inactive objects. The pool is
        // therefore found only if an active object named EnvironmentPool already exists.
        Pool pool = GameObject.Find("EnvironmentPool")?.GetComponent<Pool>();
        // Array.Find returns the first prefab whose name equals the rock name, skipping empty
        // slots. With no pool or no match, prefab stays null.
        GameObject prefab = pool == null ? null : Array.Find(pool.prefabs, p => p != null && p.name == rock);
        // Each call makes a new SkyProfile named after the theme, for example RetroWaveSky, so the
        // two themes never share one.
        SkyProfile sky = ScriptableObject.CreateInstance<SkyProfile>();
        sky.name = name + "Sky";
        return new ThemeController.Theme {
            name = name, skyProfile = sky, environmentalPrefab = prefab ?? Done(new GameObject(rock)),
            generationHeight = height, generationDepth = depth };
    }

    static TimelineAsset Cut(string name, params (float time, Action action)[] signals) {
        // Each call makes a fresh TimelineAsset, and the signals are added in the order they are
        // passed.
        TimelineAsset t = ScriptableObject.CreateInstance<TimelineAsset>();
        t.name = name;
        foreach (var (time, action) in signals) t.AddSignal(time, action);
        return t;
    }

    // ---- bosses: a root that keeps ahead of the player, the body with the controller under it ----

    static GameObject BossRoot(string name, float ahead, out GameObject body) {
        // zOffSet is the lead handed to FollowPlayerScript: 50 for BlockBoss and TriLevelBoss, 45
        // for TargetBoss, 40 for SwingBoss. The body comes back through out so the caller can add
        // parts and the controller to it.
        GameObject root = Node(name);
        root.AddComponent<FollowPlayerScript>().zOffSet = ahead;
        body = Node(name + "Body", root.transform);
        return root;
    }

    /// <summary>A part the player's shots hit (tag and layer Enemy), with its own material.</summary>
    static GameObject EnemyPart(GameObject go, Vector3 center, Vector3 size, Color color) {
        // Both tag and layer are Enemy. The swing boss's bullet differs: it is tagged Bullet but
        // also uses the Enemy layer.
        go.tag = "Enemy";
        go.layer = LayerMask.NameToLayer("Enemy");
        Box(go, center, size);
        // MeshRenderer.material gives this renderer its own material instance, so setting the
        // color here leaves other parts' materials unchanged.
        go.AddComponent<MeshRenderer>().material.color = color;
        return go;
    }

    /// <summary>Two filled bars on a world-space canvas above a boss part.</summary>
    static Image[] Bars(string name, Transform parent, float y) {
        // The two bars are children of a canvas node placed y units above the parent. Both start
        // at fill 1 and take Left and Right suffixes, for example HealthBarLeft and
        // HealthBarRight.
        Transform c = Panel(name, parent).transform;
        c.gameObject.AddComponent<Canvas>();
        c.localPosition = new Vector3(0, y, 0);
        return new[] { Img(name + "Left", c, 1), Img(name + "Right", c, 1) };
    }

    /// <summary>Drops in, then moves its gun between lanes and fires gap walls; about 143 hits.</summary>
    static GameObject BlockBoss() {
        GameObject root = BossRoot("BlockBoss", 50, out GameObject body);
        // The body's own box is the part that takes hits.
        EnemyPart(body, new Vector3(0, 6.5f, 0), new Vector3(16, 14, 4), new Color(0.4f, 0.4f, 0.5f, 1));
        BlockBossController boss = body.AddComponent<BlockBossController>();
        // The gun is a separate mesh at the Middle lane height, at z -2.5 relative to the body.
        boss.gun = Mesh(Node("Gun", body.transform, new Vector3(0, Middle, -2.5f)));
        boss.shootParticleSystems = new[] {
            Node("ShootParticlesLeft", boss.gun.transform, new Vector3(-1, 0, -1)).AddComponent<ParticleSystem>(),
            Node("ShootParticlesRight", boss.gun.transform, new Vector3(1, 0, -1)).AddComponent<ParticleSystem>() };
        // The health bars ride 15 units above the body's origin.
        boss.healthBars = Bars("HealthBar", body.transform, 15);
        boss.healthHitColor = Color.red;
        return Done(root);
    }

    /// <summary>Swings the arms on two of the three lanes; each swing fires a bar down its lane.</summary>
    static GameObject SwingBoss() {
        GameObject root = BossRoot("SwingBoss", 40, out GameObject body);
        EnemyPart(body, new Vector3(0, 6.5f, 0), new Vector3(4, 14, 2), new Color(0.5f, 0.3f, 0.2f, 1));
        SwingBossController boss = body.AddComponent<SwingBossController>();
        float[] lanes = { Lower, Middle, Upper };
        // Each array holds three entries, with index i holding the arm at lane i. Left arms sit at
        // x -9 and right arms at x 9, numbered 1 to 3 from the lowest lane.
        boss.leftPoleArms = new GameObject[3];
        boss.rightPoleArms = new GameObject[3];
        for (int i = 0; i < 3; i++) {
            boss.leftPoleArms[i] = Mesh(Node("LeftPoleArm" + (i + 1), body.transform, new Vector3(-9, lanes[i], 0)));
            boss.rightPoleArms[i] = Mesh(Node("RightPoleArm" + (i + 1), body.transform, new Vector3(9, lanes[i], 0)));
        }
        // A bar across one lane flying toward the player; a hit kills ("Bullet").
        GameObject bullet = Mesh(Node("SwingBossBullet"));
        bullet.tag = "Bullet";
        bullet.layer = LayerMask.NameToLayer("Enemy");
        Box(bullet, Vector3.zero, new Vector3(14, 2, 1.5f));
        BulletBehaviour(bullet, -3, 3);
        boss.swingBossBulletPrefab = Done(bullet);
        return Done(root);
    }

    /// <summary>Three modules, one a lane, that drop in; five hits each, all down ends the section.</summary>
    static GameObject TargetBoss() {
        GameObject root = BossRoot("TargetBoss", 45, out GameObject body);
        // This body has no box of its own. Only the three modules are EnemyParts, each at a lane
        // height with its own TargetBossModuleController.
        TargetBossController boss = body.AddComponent<TargetBossController>();
        float[] lanes = { Lower, Middle, Upper };
        boss.targetBossModules = new TargetBossModuleController[3];
        for (int i = 0; i < 3; i++) {
            GameObject module = EnemyPart(Node("TargetModule" + (i + 1), body.transform, new Vector3(0, lanes[i], 0)),
                Vector3.zero, new Vector3(4, 3, 2), new Color(0.2f, 0.6f, 0.9f, 1));
            boss.targetBossModules[i] = module.AddComponent<TargetBossModuleController>();
            boss.targetBossModules[i].healthHitColor = Color.red;
        }
        return Done(root);
    }

    /// <summary>Three turrets, one a lane, that fire in turn after the intro (animation event
    /// BeginAttack); hits drain a turret's charge, and it dies when all three recharge at once.</summary>
    static GameObject TriLevelBoss() {
        GameObject root = BossRoot("TriLevelBoss", 50, out GameObject body);
        // The animator comes first so it is enabled when the controller's OnEnable sets its trigger.
        body.AddComponent<Animator>().AddEvent("IntroduceBoss", 3, "BeginAttack");
        TriLevelBossController boss = body.AddComponent<TriLevelBossController>();
        float[] lanes = { Lower, Middle, Upper };
        boss.TriLevelBossModules = new TriLevelBossModuleController[3];
        for (int i = 0; i < 3; i++) {
            GameObject go = EnemyPart(Node("TriLevelModule" + (i + 1), body.transform, new Vector3(0, lanes[i], 0)),
                Vector3.zero, new Vector3(5, 3, 3), new Color(0.5f, 0.2f, 0.6f, 1));
            TriLevelBossModuleController module = go.AddComponent<TriLevelBossModuleController>();
            // Each module owns a turret mesh at z -3.5 with its fire particles, a pair of charge
            // bars 2 above the module, and two hit colours. hitMaterialObject is the module's own
            // node, whose material EnemyPart coloured.
            module.turretTransform = Mesh(Node("Turret", go.transform, new Vector3(0, 0, -3.5f))).transform;
            module.fireParticles = Node("FireParticles", module.turretTransform).AddComponent<ParticleSystem>();
            module.chargeStates = Bars("ChargeBar" + (i + 1), go.transform, 2);
            module.hitMaterialObject = go;
            module.shieldHitColor = Color.cyan;
            module.healthHitColor = Color.red;
            boss.TriLevelBossModules[i] = module;
        }
        return Done(root);
    }
}
