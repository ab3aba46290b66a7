/*
 * Serializable dialog entry holding a box number, speaker name and text, listed in a level
 * section's dialogs and filled from level JSON.
 */
using UnityEngine;

[System.Serializable]
public class Dialog
{
    public int dialogBox;
    public string characterName;
    public string dialogText;
}
