/*
 * Shows a boss name on a list button and sets that boss on the section being edited.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossListItem : MonoBehaviour {



    public string bossName;
    public Text bossNameText;

    // Use this for initialization
    void Start () {
        bossNameText.text = bossName;
	}
	
    public void updateBossName() {
        LevelCreator.Instance.setBossFight(bossName);
    }

}
