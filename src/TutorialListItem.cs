/*
 * List button that shows its tutorialName when it starts and, when clicked, passes that name to
 * LevelCreator.Instance.setTutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TutorialListItem : MonoBehaviour
{
    public string tutorialName;
    public Text tutorialNameText;

    void Start()
    {
        // The label is set only once here, so a later change to tutorialName isn't shown.
        tutorialNameText.text = tutorialName;
    }

    public void updateTutorialName()
    {
        LevelCreator.Instance.setTutorial(tutorialName);
    }
}
