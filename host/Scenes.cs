using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes of the game, built in code: the engine's part that a scene file does in Unity. The host
/// and the tests register them; SceneManager.LoadScene builds the named one.
/// </summary>
public static partial class Scenes {
    public static void RegisterAll() {
        Engine.RegisterScene("Splash", BuildSplash);
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("GameplayScene", BuildGameplayScene);
        Engine.RegisterScene("CreditsScene", BuildCreditsScene);
        Engine.RegisterScene("LevelEditor", BuildLevelEditor);
    }

    /// <summary>A new object under parent, at local position pos.</summary>
    public static GameObject Node(string name, Transform parent = null, Vector3 pos = default) {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        return go;
    }

    /// <summary>A UI text element.</summary>
    public static Text Label(string name, Transform parent, string text, Vector3 pos = default) {
        Text t = Node(name, parent, pos).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button with its label.</summary>
    static Button MenuButton(string name, Transform parent, string text, Vector3 pos) {
        return Label(name, parent, text, pos).gameObject.AddComponent<Button>();
    }

    /// <summary>The main camera (tag MainCamera).</summary>
    static Camera MainCamera(Transform parent = null, Vector3 pos = default) {
        GameObject go = Node("Main Camera", parent, pos);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    /// <summary>An AudioSource playing a blank clip of that name.</summary>
    static AudioSource Sound(string name, Transform parent, string clip) {
        AudioSource s = Node(name, parent).AddComponent<AudioSource>();
        s.clip = AudioClip.Create(clip, 1, 1, 44100, false);
        s.playOnAwake = false;
        return s;
    }

    /// <summary>Start-up: GameManager and the fader (both kept across scenes) and the studio logo.
    /// GameManager loads the main menu 3 s after it starts.</summary>
    public static void BuildSplash() {
        MainCamera(null, new Vector3(0, 0, -10));
        Node("GameManager").AddComponent<GameManager>();
        GameObject faderCanvas = Node("FaderCanvas");
        faderCanvas.AddComponent<Canvas>();
        var fader = Node("FaderManager", faderCanvas.transform).AddComponent<FaderManager>();
        fader.faderImage = Node("Fader", fader.transform).AddComponent<Image>();
        fader.faderImage.color = new Color(0, 0, 0, 0);
        GameObject canvas = Node("SplashCanvas");
        canvas.AddComponent<Canvas>();
        GameObject logo = Node("Logo", canvas.transform);
        logo.AddComponent<Image>();
        var group = logo.AddComponent<CanvasGroup>();
        group.alpha = 0;
        Node("SplashScreenController").AddComponent<SplashScreenController>().cynotecLogo = group;
    }

    /// <summary>The main menu: music, options (sensitivity slider, orientation), the buttons with
    /// keyboard navigation, and the immediate-mode GUI navigation with its example button script.
    /// The level buttons' events are the host's `level N` command.</summary>
    public static void BuildMainMenu() {
        MainCamera(null, new Vector3(0, 0, -10));
        GameObject canvas = Node("MainMenuCanvas");
        canvas.AddComponent<Canvas>();

        var audio = Node("MenuAudioPlayer").AddComponent<MenuAudioPlayer>();
        audio.music = Sound("MenuMusic", audio.transform, "MenuTheme");
        audio.music.loop = true;
        audio.selectionSound = Sound("SelectionSound", audio.transform, "Selection");
        Node("MenuOrientationChecker").AddComponent<MenuOrientationChecker>();

        var sliderController = Node("SliderController").AddComponent<SliderController>();

        var slider = Node("SensitivitySlider", canvas.transform, new Vector3(0, -300, 0)).AddComponent<Slider>();
        slider.onValueChanged.AddListener(sliderController.OnSliderValueChanged);
        sliderController.sensitivitySlider = slider;

        // The buttons' events: each plays the selection sound, then calls the game.
        var nav = Node("MenuNavigation", canvas.transform).AddComponent<MenuNavigation>();
        nav.direction = MenuNavigation.NavDirection.Vertical;
        var row = new MenuNavigation.NavigationRow();
        var calls = new (string, UnityAction)[] {
            ("Play", () => GameManager.Instance.loadLevel(GameManager.Instance.levels.levels[0])),
            ("Leaderboards", () => GameManager.Instance.ShowLeaderBoard(GameManager.Instance.levels.levels[0].levelName)),
            ("Remove Ads", () => GameManager.Instance.initiateAdsPurchase()),
            ("Credits", () => GameManager.Instance.showCredits()),
        };
        for (int i = 0; i < calls.Length; i++) {
            Button b = MenuButton(calls[i].Item1.Replace(" ", "") + "Button", nav.transform, calls[i].Item1, new Vector3(0, 200 - 100 * i, 0));
            b.onClick.AddListener(audio.playSelectionSound);
            b.onClick.AddListener(calls[i].Item2);
            row.columns.Add(b.transform);
        }
        nav.rows.Add(row);
        nav.buttonHighlight = Node("ButtonHighlight", nav.transform).AddComponent<Image>().transform;

        GameObject guiNav = Node("MenuNavigation_GUI");
        var gui = guiNav.AddComponent<MenuNavigation_GUI>();
        var buttonScript = guiNav.AddComponent<ButtonScript>();
        buttonScript.nav = gui;
        gui.direction = MenuNavigation_GUI.NavDirection.Vertical;
        gui.buttonHighlight = new Texture2D(160, 40);
        var guiRow = new MenuNavigation_GUI.NavigationRow();
        for (int i = 0; i < 3; i++) {
            guiRow.columns.Add(new Rect(20, 20 + 50 * i, 160, 40));
            guiRow.gButtons.Add(new MenuNavigation_GUI.GUIButton { script = buttonScript, method = "ButtonMethod" });
        }
        gui.rows.Add(guiRow);

        var show = Node("MenuShow").AddComponent<MenuShow>();
        show.nav = nav;
        show.gui = gui;
    }

    /// <summary>The credits: the camera under a scroll layer that moves forward, the credits canvas
    /// (faded in by the controller) with its buttons (Back, the website link, the easter egg), and the
    /// music.</summary>
    public static void BuildCreditsScene() {
        GameObject scrollLayer = Node("CameraScrollLayer");
        Camera camera = MainCamera(scrollLayer.transform, new Vector3(0, 5, 0));
        GameObject canvas = Node("CreditsCanvas");
        canvas.AddComponent<Canvas>();
        var group = canvas.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = false;
        group.blocksRaycasts = false;
        Label("CreditsTitle", canvas.transform, "Credits", new Vector3(0, 300, 0));
        Label("CreditsText", canvas.transform, "Thanks for playing!", new Vector3(0, 0, 0));
        Button back = MenuButton("BackButton", canvas.transform, "Back", new Vector3(0, -300, 0));
        var credits = Node("CreditsSceneController").AddComponent<CreditsSceneController>();
        back.onClick.AddListener(credits.BackToMainMenu);
        MenuButton("LinkButton", canvas.transform, "Website", new Vector3(0, -200, 0)).onClick.AddListener(() => credits.openLink("https://example.com"));
        Button egg = MenuButton("EasterEggButton", canvas.transform, "?", new Vector3(300, -300, 0));
        egg.onClick.AddListener(egg.gameObject.AddComponent<ButtonController>().StartEasterEgg);
        credits.camera = camera.gameObject;
        credits.cameraScrollLayer = scrollLayer;
        credits.creditsCanvas = group;
        credits.creditsMusic = Sound("CreditsMusic", credits.transform, "CreditsTheme");
    }
}

/// <summary>
/// The main menu scene's own wiring when the menu shows (in Unity its UI events): the screen fades in,
/// the music starts and the keyboard navigation of both menus is turned on.
/// </summary>
public class MenuShow : MonoBehaviour {
    public MenuNavigation nav;
    public MenuNavigation_GUI gui;
    bool shown;

    // On the first Update, after every Start of the scene (the navigations turn themselves off there).
    void Update() {
        if (shown) return;
        shown = true;
        FaderManager fader = FaderManager.Instance;
        if (fader != null && fader.faderImage.color.a > 0) fader.FadeIn();
        if (MenuAudioPlayer.Instance != null) MenuAudioPlayer.Instance.playMenuMusic();
        nav.canUse = true;
        gui.canUse = true;
    }
}
