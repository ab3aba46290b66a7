/*
 * A list row that holds a name and an index. Its edit and delete actions pass the index to the
 * level editor's section methods, so the index must match the section's position in the level's
 * list.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBroadcastListItem : MonoBehaviour {
    public string broadcastName;
    public int broadcastIndex;
    public Text broadcastNameText;
    public LevelCreator levelEditor;

    void OnEnable() {
        levelEditor = GameObject.Find("LevelEditor").GetComponent<LevelCreator>();
    }

    public void setBroadcastNameText(string broadcastName, int broadcastIndex) {
           this.broadcastName = broadcastName;
        this.broadcastIndex = broadcastIndex;
        this.broadcastNameText.text = broadcastName;
    }

    public void editBroadcast() {
        levelEditor.editSection(this.broadcastIndex);

    }

    public void deleteBroadcast() {
        levelEditor.deleteSection(this.broadcastIndex);
    }

	
}
