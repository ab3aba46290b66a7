using UnityEngine;
using Xunit;

public class StartupTests : EngineTest {
    [Fact]
    public void SplashLeadsToTheMainMenuWithTheLevelListAndSavedBests() {
        PlayerPrefs.SetInt("Level1", 1234);
        Boot();

        MenuLevel[] levels = GameManager.Instance.levels.levels;
        Assert.True(levels.Length >= 4);
        Assert.Contains(levels, l => l.fileName == "Level1" && l.best == 1234);
        // The splash's own sequence ends after the splash is gone: the menu is not loaded again.
        MenuAudioPlayer menu = Find<MenuAudioPlayer>();
        Do("wait 3");
        Assert.True(menu != null);
    }
}
