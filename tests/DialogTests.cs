using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : LevelTest {
    const string First = "You are clear for take off.", Second = "Engines hot. Heading into the canyon.";

    static string Dialog => GameObject.Find("DialogText")?.GetComponent<Text>().text;

    /// <summary>Canyon Run's opening dialog (level 1, after its 3 s intro): its first line starts
    /// to show 6.3 s after the level is chosen.</summary>
    [Fact]
    public void TextRevealsATapShowsItWholeAndTheNextTapAdvances() {
        Boot();
        Do("level 1", "wait 6.3");
        string part = Dialog;
        Assert.InRange(part.Length, 1, First.Length - 1);
        Assert.StartsWith(part, First);
        Assert.Contains("[AudioSource] Play TextLoop", Output);
        Do("wait 0.05");
        Assert.True(Dialog.Length > part.Length);

        Do("touch began", "touch ended");
        Assert.Equal(First, Dialog);
        Do("touch began", "touch ended", "wait 0.2");
        Assert.Equal("", Dialog);
        Do("wait 1");
        Assert.Equal(Second, Dialog);
        Assert.Equal(0, Section);

        Do("touch began", "touch ended");
        Assert.Null(Dialog);
        Assert.Equal(1, Section);
    }

    /// <summary>With the buttons option the screen takes no taps: the dialog's Next button does.</summary>
    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void NextButtonTapsOnlyWithTheButtonsOption(int buttons, bool whole) {
        Do("pref BUTTONSOPTION " + buttons);
        Boot();
        Do("level 1", "wait 6", "click SkipDialogButton", "wait 0.3");
        Assert.Equal(whole, Dialog == First);
        Assert.NotEmpty(Dialog);
    }

    /// <summary>With the story skipped a level starts without its dialogs, but a tutorial keeps
    /// them (the Tutorial has none: the test adds a copy with a dialog to a copy of the levels).</summary>
    [Theory]
    [InlineData("EasterEgg", false)]
    [InlineData("ZzTutorialWithDialog", true)]
    public void SkipStoryOptionDropsDialogSectionsButNotInATutorial(string file, bool kept) {
        const string levels = "Assets/Resources/Levels/", list = "\"levelSections\": [";
        string dialog = "{\"sectionType\": \"dialog\", \"camera\": \"Normal\", \"dialogs\": [{\"dialogText\": \"Hello.\"}]},";
        UseCopyOfAssets();
        File.WriteAllText(levels + "ZzTutorialWithDialog.json", File.ReadAllText(levels + "Tutorial.json").Replace(list, list + dialog));
        Do("pref SKIPSTORYOPTION 1");
        StartAt(file, 0);
        Do("wait 3");
        Assert.Equal(kept, GameObject.Find("DialogCanvas") != null);
        Assert.Equal(kept, LevelManager.Instance.GetLevel().levelSections.Exists(s => s.sectionType == "dialog"));
    }
}
