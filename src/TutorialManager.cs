using System.Collections;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public Canvas tutorialCanvas;
    public GameObject SwipeTutorial;
    public GameObject TapTutorial;
    public GameObject BoostTutorial;
    public GameObject CombatTutorial;

    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() { }

    //Intialise tutorial after a short delay based on which one has been selected
    public void InitialiseTutorial(string tutorialType)
    {
        // The canvas is shown at once, but the prompt itself appears only after the delay in
        // ShowTutorial.
        tutorialCanvas.gameObject.SetActive(true);
        StartCoroutine(ShowTutorial(tutorialType));
    }

    IEnumerator ShowTutorial(string tutorialType)
    {
        // Only the exact names below show a prompt; any other string activates the canvas but
        // shows nothing after the two-second delay.
        yield return new WaitForSeconds(2);

        if (tutorialType == "SwipeTutorial")
        {
            SwipeTutorial.SetActive(true);
        }

        if (tutorialType == "TapTutorial")
        {
            TapTutorial.SetActive(true);
        }

        if (tutorialType == "BoostTutorial")
        {
            BoostTutorial.SetActive(true);
        }

        if (tutorialType == "CombatTutorial")
        {
            CombatTutorial.SetActive(true);
        }
    }
}
