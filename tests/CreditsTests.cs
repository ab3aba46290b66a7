/*
 * Opens the credits from the main menu and times them: the theme starts about three seconds in,
 * the canvas becomes pressable only about thirteen seconds in, the link is logged before it opens,
 * and both Back and Escape return to MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CreditsTests : EngineTest {
    /// <summary>From the main menu's Credits button into the credits scene.</summary>
    static void OpenCredits() {
        Boot();
        Do("click CreditsButton", "wait 0.5");
        Assert.Equal("CreditsScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CreditsPlayMusicAfterThreeSecondsBecomeUsableAndGoBack() {
        OpenCredits();
        CanvasGroup canvas = Find<CreditsSceneController>().creditsCanvas;
        Do("click BackButton", "wait 2.7");   // not yet pressable
        // At 3.2 s after the click (0.5 + 2.7) the theme has not started; by 3.6 s it has.
        Assert.DoesNotContain("Play CreditsTheme", Output);
        Do("wait 0.4");
        Assert.Contains("[AudioSource] Play CreditsTheme", Output);

        Do("wait 9.7");
        // At 13.3 s (3.6 + 9.7) the canvas still takes no input; by 13.7 s it is interactable and
        // fully opaque.
        Assert.False(canvas.interactable || canvas.blocksRaycasts);
        Do("wait 0.4");
        Assert.True(canvas.interactable && canvas.blocksRaycasts);
        Assert.Equal(1, canvas.alpha);

        Do("click BackButton", "wait 0.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CreditsLinkIsLoggedThenOpened() {
        OpenCredits();
        Do("wait 13", "click LinkButton");   // once the credits can be pressed
        int logged = Output.IndexOf("open_link_event link=https://example.com");
        int opened = Output.IndexOf("[Application] OpenURL https://example.com");
        // Both strings must be present and in order: logged of at least 0 means it was found, and
        // at most opened means it came before the OpenURL line.
        Assert.InRange(logged, 0, opened);
    }

    [Fact]
    public void EscapeLeavesTheCreditsForTheMainMenu() {
        OpenCredits();
        Do("key Escape", "wait 0.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
