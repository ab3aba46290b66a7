/*
 * Drives the main menu through host commands and checks what it does with stored options (sound,
 * orientation, swipe sensitivity) and how its two navigators move their highlight. Most tests boot
 * from the splash. The removable-button tests instead stop on the menu's first frame, add a
 * removal entry and only then let it run. The keyboard navigator's highlight is read as a y
 * position: its buttons sit at 200, 100, 0 and -100. The GUI navigator's entries show that they
 * acted by printing "Button has been pressed!" into Output, and nulling an entry in gButtons
 * leaves that entry with no action.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Platform = MenuNavigation.RemoveableObjects.UnityPlatforms;

public class MainMenuTests : EngineTest {
    /// <summary>From the splash to the main menu as it is built, before its behaviours start.</summary>
    static MenuNavigation MenuBeforeStart() {
        SceneManager.LoadScene("Splash");
        while (SceneManager.GetActiveScene().name != "MainMenu") Engine.Frame();
        return Find<MenuNavigation>();
    }

    /// <summary>Opens the menu with one button of the navigator marked removable on that platform.</summary>
    static MenuNavigation MenuWithout(int column, Platform platform) {
        MenuNavigation nav = MenuBeforeStart();
        // The entry has to be in the list before the wait below, while the navigator has not
        // started yet; column 1 is the Leaderboards button, as the test that finds it gone shows.
        nav.removable.Add(new MenuNavigation.RemoveableObjects { uPlatforms = platform, btnToRemove = new Vector2(0, column) });
        Do("wait 0.1");
        return nav;
    }

    static float HighlightY => Find<MenuNavigation>().buttonHighlight.position.y;

    [Fact]
    public void SoundOptionMutesTheMenuMusic() {
        Boot();
        AudioSource music = Find<MenuAudioPlayer>().music;
        Assert.True(music.isPlaying && !music.mute);

        // Storing the pref alone changes nothing until checkMute makes the player read it again;
        // the Leaderboards click then shows that no selection sound plays while muted.
        Do("pref SOUNDOPTION 0", "click MenuAudioPlayer checkMute", "click LeaderboardsButton");
        Assert.True(music.mute);
        Assert.DoesNotContain("Play Selection", Output);

        Do("pref SOUNDOPTION 1", "click MenuAudioPlayer checkMute");
        Assert.True(music.isPlaying && !music.mute);
        // A single match means unmuting lets the theme that was already playing go on, instead of
        // starting it a second time.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output, "Play MenuTheme"));
    }

    [Fact]
    public void SoundStoredOffKeepsTheMenuSilentUntilTurnedOn() {
        Do("pref SOUNDOPTION 0");
        Boot();
        Assert.DoesNotContain("Play MenuTheme", Output);

        Do("pref SOUNDOPTION 1", "click MenuAudioPlayer checkMute");
        Assert.True(Find<MenuAudioPlayer>().music.isPlaying);
    }

    [Fact]
    public void OptionsDefaultWhenNothingIsStored() {
        // Set before the boot so that forcing portrait by default can be seen as a change.
        Screen.orientation = ScreenOrientation.LandscapeLeft; // the device starts held sideways
        Boot();
        Assert.True(Find<MenuAudioPlayer>().music.isPlaying);
        Assert.False(GameManager.Instance.landscapeOrientation);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal(0.6f, Find<Slider>().value);
    }

    [Fact]
    public void OrientationCheckFollowsTheStoredOption() {
        Boot();
        Do("pref LANDSCAPEORIENTATION 1", "click MenuOrientationChecker CheckOrientation");
        Assert.True(GameManager.Instance.landscapeOrientation);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);

        Do("pref LANDSCAPEORIENTATION 0", "click MenuOrientationChecker CheckOrientation");
        Assert.False(GameManager.Instance.landscapeOrientation);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }

    [Fact]
    public void SliderStoresTheSwipeSensitivity() {
        Boot();
        Do("set SensitivitySlider 0.25");
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("SwipeSensitivity"));

        // Reloading the menu shows that the slider takes its value from the stored pref.
        SceneManager.LoadScene("MainMenu");
        Do("wait 0.1");
        Assert.Equal(0.25f, Find<Slider>().value);
    }

    [Fact]
    public void NavigatorMovesItsHighlightWithTheArrowKeysAndSkipsRemovedButtons() {
        // With the second button (y 100) removed, DownArrow goes 200 → 0 → -100, stepping over the
        // gap.
        MenuWithout(1, Platform.All);
        Assert.Null(GameObject.Find("LeaderboardsButton"));
        Assert.Equal(200, HighlightY);

        Do("key DownArrow");
        Assert.Equal(0, HighlightY);
        Do("key DownArrow");
        Assert.Equal(-100, HighlightY);
        Do("key UpArrow", "key UpArrow");
        Assert.Equal(200, HighlightY);
    }

    [Fact]
    public void HoldingAnArrowKeyRepeatsTheMoveAfterTheAxisIsFullyDown() {
        Boot();
        // At 0.25 s the key's own move has happened (200 → 100); the repeats start once the axis
        // passes 0.9, so by 0.5 s two more have run (100 → 0 → -100).
        Do("hold DownArrow", "wait 0.25");
        Assert.Equal(100, HighlightY);
        Do("wait 0.25", "release DownArrow");
        Assert.Equal(-100, HighlightY);
    }

    /// <summary>The key's move, then one each 0.1 s or so once the axis is past 0.9 (0.3 s), round
    /// the wrapping menus: four moves by 0.53 s, seven by 0.9 s (the GUI menu's in the vertical case only).</summary>
    [Theory]
    [InlineData("DownArrow", MenuNavigation.NavDirection.Vertical, "0.53", 200f)]
    [InlineData("RightArrow", MenuNavigation.NavDirection.Both, "0.9", -100f)]
    public void HoldingAnArrowKeyMovesAtASteadyPace(string key, MenuNavigation.NavDirection direction, string wait, float y) {
        Boot();
        MenuNavigation nav = Find<MenuNavigation>();
        MenuNavigation_GUI gui = Find<MenuNavigation_GUI>();
        nav.direction = direction;
        nav.wrapHighlight = gui.wrapHighlight = true;
        // With the first and third GUI entries' actions cleared, the last Return prints only if
        // the GUI highlight lands on an entry that still has one. Wrapping four buttons, the four
        // moves of the DownArrow case bring 200 back to 200, and the seven of the RightArrow case
        // end at -100.
        gui.rows[0].gButtons[0] = gui.rows[0].gButtons[2] = null;
        Do("hold " + key, "wait " + wait, "release " + key, "key Return");
        Assert.Equal(y, HighlightY);
        Assert.Equal(direction == MenuNavigation.NavDirection.Vertical, Output.Contains("Button has been pressed!"));
    }

    [Fact]
    public void NavigatorStartsPastARemovedFirstButtonAndStaysThere() {
        MenuWithout(0, Platform.Android);
        // The highlight starts on the second button, and UpArrow cannot bring it back to the
        // removed first slot.
        Assert.Equal(100, HighlightY);
        Do("key UpArrow");
        Assert.Equal(100, HighlightY);
    }

    [Fact]
    public void NavigatorKeepsButtonsRemovedForAnotherPlatform() {
        // A removal marked for iOS is not applied here, so DownArrow from 200 lands on the
        // Leaderboards slot at 100.
        MenuWithout(1, Platform.iOS);
        Do("key DownArrow");
        Assert.NotNull(GameObject.Find("LeaderboardsButton"));
        Assert.Equal(100, HighlightY);
    }

    [Theory]
    [InlineData(false, false, new[] { "UpArrow" }, 200f)]          // stops at the first button
    [InlineData(true, false, new[] { "UpArrow" }, -100f)]          // wraps to the last
    [InlineData(true, false, new[] { "UpArrow", "DownArrow" }, 200f)] // and from the last to the first
    [InlineData(false, true, new[] { "UpArrow" }, 100f)]           // inverted: up moves down
    public void NavigatorWrapsAndInverts(bool wrap, bool invert, string[] keys, float y) {
        Boot();
        MenuNavigation nav = Find<MenuNavigation>();
        nav.wrapHighlight = wrap;
        nav.invert = invert;
        foreach (string k in keys) Do("key " + k);
        Assert.Equal(y, HighlightY);
    }

    [Fact]
    public void ReturnOnAGuiButtonWithoutAnActionDoesNothing() {
        Boot();
        // The first DownArrow lands on the cleared entry 1, so Return prints nothing; the second
        // moves on to an entry that still has its action.
        Find<MenuNavigation_GUI>().rows[0].gButtons[1] = null;
        Do("key DownArrow", "key Return");
        Assert.DoesNotContain("Button has been pressed!", Output);
        Do("key DownArrow", "key Return");
        Assert.Contains("Button has been pressed!", Output);
    }

    [Theory]
    [InlineData(false, true)]  // up from the first entry stays on it
    [InlineData(true, false)]  // wraps to the last, which has no action here
    public void GuiNavigatorWrapsOnlyWhenSet(bool wrap, bool pressed) {
        Boot();
        MenuNavigation_GUI gui = Find<MenuNavigation_GUI>();
        gui.wrapHighlight = wrap;
        // Clearing entry 2 is what leaves the wrapped-to last entry without an action; entry 0
        // keeps its action, so a press tells where the highlight stopped.
        gui.rows[0].gButtons[2] = null;
        Do("key UpArrow", "key Return");
        Assert.Equal(pressed, Output.Contains("Button has been pressed!"));
    }

    [Fact]
    public void ClickOnAGuiButtonInvokesIt() {
        Boot();
        // A click at (500, 1000) hits no GUI button; the one at (100, 1880) does.
        Do("mouse down 0 500 1000", "mouse up 0 500 1000");
        Assert.DoesNotContain("Button has been pressed!", Output);
        Do("mouse down 0 100 1880", "mouse up 0 100 1880");
        Assert.Contains("Button has been pressed!", Output);
    }

    [Fact]
    public void ClickOnAGuiButtonInvokesItNotTheHighlightedOne() {
        Boot();
        // The first entry, where the highlight starts, has its action cleared, so a press can only
        // come from the button under the click at y 1830.
        Find<MenuNavigation_GUI>().rows[0].gButtons[0] = null;
        Do("mouse down 0 100 1830", "mouse up 0 100 1830");
        Assert.Contains("Button has been pressed!", Output);
    }
}
