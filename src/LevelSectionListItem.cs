/*
 * Row in the level editor's section list. When enabled it finds the LevelCreator on the object
 * named "LevelEditor". It shows a section name and forwards edit and delete clicks with the index
 * it stored.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class LevelSectionListItem : MonoBehaviour
{
    public string sectionName;
    public int sectionIndex;
    public Text sectionNameText;
    public LevelCreator levelEditor;

    void OnEnable()
    {
        // GameObject.Find returns null if no active object has that name, and GetComponent would
        // then throw.
        levelEditor = GameObject.Find("LevelEditor").GetComponent<LevelCreator>();
    }

    public void setSectionNameText(string sectionName,int sectionIndex)
    {
        this.sectionName = sectionName;
        // The index is kept as given here. The row sends this value to LevelCreator until
        // setSectionNameText is called again.
        this.sectionIndex = sectionIndex;
        sectionNameText.text = sectionName;
    }


    public void editSection()
    {
        levelEditor.editSection(sectionIndex);
    }

    public void deleteSection()
    {
        levelEditor.deleteSection(sectionIndex);
    }

}
