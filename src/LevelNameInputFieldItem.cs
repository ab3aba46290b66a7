/*
 * Copies the level name input field into the edited level, finding the editor by object name when
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNameInputFieldItem : MonoBehaviour {



    public InputField inputFieldText;
    public LevelCreator levelEditor;
    void OnEnable() {
        levelEditor = GameObject.Find("LevelEditor").GetComponent<LevelCreator>();
    }
    public void updateLevelName() {
        levelEditor.updateLevelName(inputFieldText.text);
    }

}
