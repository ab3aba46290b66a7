using Xunit;

/// <summary>The sound and haptics options, each off in one row and on in the other, through a
/// crash into Time Trial's (level 3) first wall, whose gap the craft misses in the lowest lane.</summary>
public class OptionsTests : EngineTest {
    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void SoundAndHapticsOptionsSilenceTheirOwnOutput(int sound, int haptics) {
        Do($"pref SOUNDOPTION {sound}", $"pref HAPTICFEEDBACKOPTION {haptics}");
        Boot();
        int menu = Output.Length;
        Do("level 3", "wait 6");
        string played = Output.Substring(menu);

        Assert.False(PlayerController.Instance.gameObject.activeSelf);
        Assert.Contains("level_failed_event", played);
        Assert.Equal(sound == 1, played.Contains("[AudioSource] Play BossTheme"));
        Assert.Equal(sound == 1, played.Contains("[AudioSource] PlayOneShot Crash"));
        Assert.Equal(sound == 1, played.Contains("[AudioSource]"));
        Assert.Equal(haptics == 1, played.Contains("[MMVibrationManager] Haptic MediumImpact"));
    }
}
