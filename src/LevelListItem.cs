/*
 * A level list row that loads its file into the level editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelListItem : MonoBehaviour {
    public string fileName;
    public Text levelNameText;
    public void loadLevel() {
        LevelCreator.Instance.LoadLevel(fileName);



    }
	
}
