/*
 * Moves the level editor's placement cursor. The mouse wheel steps through preset heights, and the
 * cursor follows the camera's z, rounded to a whole unit. Block-type obstacles are locked to
 * height zero. It reads the selected obstacle name from the LevelCreator singleton every frame.
 */
using UnityEngine;



public class EditorCursorController : MonoBehaviour {
    public Transform cameraPosition;
    float yPosition;
    public float[] cursorPositions;
    public int cursorPositionIndex;
    // Update is called once per frame
    void Update() {
        // Scrolling up raises the index by one per frame, capped at the last entry; with three
        // heights the index stays at 2 once it gets there.
        if (Input.mouseScrollDelta.y > 0) {
            if (cursorPositionIndex < cursorPositions.Length - 1) {
                cursorPositionIndex += 1;

            }



        }

        if (Input.mouseScrollDelta.y < 0) {

            if (cursorPositionIndex > 0) {
                cursorPositionIndex -= 1;
            }
        }



        // cursorPositions needs at least one entry, because index 0 is read even when there was no
        // scroll.
        yPosition = cursorPositions[cursorPositionIndex];

        if ((LevelCreator.Instance.currentlySelectedObstacle == "BlockLowerHorizontal") |
            (LevelCreator.Instance.currentlySelectedObstacle == "BlockLowerVertical") |
            (LevelCreator.Instance.currentlySelectedObstacle == "BlockMidHorizontal") |
            (LevelCreator.Instance.currentlySelectedObstacle == "BlockMidVertical") |
            (LevelCreator.Instance.currentlySelectedObstacle == "BlockUpperHorizontal") |
            (LevelCreator.Instance.currentlySelectedObstacle == "BlockUpperVertical") | 
            (LevelCreator.Instance.currentlySelectedObstacle == "UpperDestructionBlock") | 
            (LevelCreator.Instance.currentlySelectedObstacle == "MiddleDestructionBlock") |
            (LevelCreator.Instance.currentlySelectedObstacle == "LowerDestructionBlock") |
            (LevelCreator.Instance.currentlySelectedObstacle == "UpperShootableBlock") |
            (LevelCreator.Instance.currentlySelectedObstacle == "MiddleShootableBlock") |
            (LevelCreator.Instance.currentlySelectedObstacle == "LowerShootableBlock")) {
            //lock Track height
            cursorPositionIndex = 0;
            yPosition = 0;
        }


        // Rounding snaps placement to whole units along the track, so a camera z of 12.6 puts the
        // cursor at 13.
        transform.position = new Vector3(0, yPosition, (int)Mathf.Round(cameraPosition.position.z));

        // For this type, the preview's root stays at height zero and its first child takes the
        // chosen height.
        if (LevelCreator.Instance.currentlySelectedObstacle == "MoveableGrinder") {
            for (int i = 0; i < transform.childCount; i++) {
                if (transform.GetChild(i).name == "MoveableGrinder(Clone)") {
                    transform.GetChild(i).transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                    transform.GetChild(i).GetChild(0).transform.position = new Vector3(0, yPosition, transform.GetChild(i).GetChild(0).transform.position.z);
                }
            }
        }

    }

}
