/*
 * Edits one dialog line: the level editor fills in its text and index, and edits go back to that
 * dialog of the section being edited.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogListItem : MonoBehaviour {


    public int dialogIndex;
    public InputField dialogText;
    public LevelCreator levelEditor;
    void OnEnable() {
        levelEditor = GameObject.Find("LevelEditor").GetComponent<LevelCreator>();
    }
    public void setDialogText(string text, int dialogIndex) {
        this.dialogIndex = dialogIndex;
        this.dialogText.text = text;
    }

    public void updateDialogText() {
        levelEditor.updateDialogItem(this.dialogIndex, dialogText.text);
    }
	
}
