/*
 * Runs a dialog session over a list of Dialog entries. InitialiseDialogSession waits one second,
 * then disables controls and shows the dialog canvas, and half a second later the first entry is
 * revealed. Each Tapped message or D key press advances to the next entry, but a tap during a
 * reveal only skips it. After the last entry it hides the canvas and sends messages to re-enable
 * controls, resume the timer and end the section.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.ootii.Messages;

public class DialogManager : MonoBehaviour
{

    public Canvas dialogCanvas;

    public List<Dialog> dialogs;

    public DialogBoxAnimator dialogBoxAnimator1;


    private int currentDialogIndex = 0;

    public void InitialiseDialogSession(List<Dialog> dialogs)
    {
        this.dialogs = dialogs;
        currentDialogIndex = 0;
        Invoke("StartDialogSession", 1);
    }

    public void StartDialogSession()
    {
        //Disable controls, enable dialog box
        MessageDispatcher.SendMessage("Disable Controls", 0);
        dialogCanvas.gameObject.SetActive(true);
        Invoke("showNextDialog", 0.5f);
        dialogBoxAnimator1.ClearText();

    }

    void OnEnable()
    {
        MessageDispatcher.AddListener("Tapped", TapForNextDialog);
    }

    void OnDisable()
    {
        MessageDispatcher.RemoveListener("Tapped", TapForNextDialog);
    }

    public void TapForNextDialog(IMessage message)
    {
        if (dialogCanvas.isActiveAndEnabled)
        {
            if (!dialogBoxAnimator1.isDialogAnimating())
            {
                showNextDialog();
            }
            else
            {
                dialogBoxAnimator1.SkipDialog();
            }
        }
    }

    public void showNextDialog()
    {
        // An index equal to Count means every entry has been shown, so an empty list ends the
        // session on the first call. Once the canvas is hidden, taps and the D key are ignored.
        if (currentDialogIndex == dialogs.Count)
        {
            currentDialogIndex++;
            endDialog();
        }
        else
        {
            Dialog currentDialog = dialogs[currentDialogIndex];
            dialogBoxAnimator1.StopNextIndicatorPulse();
            dialogBoxAnimator1.AnimateText(currentDialog.dialogText);

            currentDialogIndex++;
        }
    }

    private void endDialog()
    {
        //Stop text loop, wrap up previous settings
        AudioPlayer.Instance.playTextLoop(false);
        dialogCanvas.gameObject.SetActive(false);
        MessageDispatcher.SendMessage("Enable Controls", 0);
        MessageDispatcher.SendMessage("Resume Timer", 0);
        MessageDispatcher.SendMessage("End Section", 0);
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D) && dialogCanvas.isActiveAndEnabled)
        {
            showNextDialog();
        }
    }
}
