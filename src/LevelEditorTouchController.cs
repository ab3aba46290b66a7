/*
 * Handles mouse and touch input in the level editor. A right click places the cursor's item, and a
 * left click on a tagged preview starts a drag. Touch movement either slides this camera rig along
 * z or drags the picked obstacle. Dragging writes positions straight into the current section's
 * obstacle list through LevelCreator.Instance, and releasing the button sorts the list, recomputes
 * distances and respawns the previews.
 */
using UnityEngine;

public class LevelEditorTouchController : MonoBehaviour {
    bool dragging;
    GameObject draggedObject;
    Vector3 draggedObjectFloatPosition; //z value is important here to apply delta position
    Vector3 initialDraggedObjectPosition;

    public static LevelEditorTouchController Instance;

    int[] layerMasks = new int[] { 10 };


    void Start(){
        Instance = this;
    }
    // Update is called once per frame
    void Update () {
        if (Input.GetMouseButtonDown(1)) {
            LevelCreator.Instance.PlaceLevelItem();
        }

        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (!dragging) {

                // Only tagged obstacle colliders can be picked, and children of EditorCursor are
                // skipped, so the placement preview is never dragged.
                if (Physics.Raycast(ray, out hit)) {
                    Debug.Log(hit.collider.tag);
                    if ((hit.collider.tag == "LH") || (hit.collider.tag == "LV") || 
                        (hit.collider.tag == "MH") || (hit.collider.tag == "MV") || 
                        (hit.collider.tag == "UH") || (hit.collider.tag == "UV") || 
                        (hit.collider.tag == "GreenGem") || (hit.collider.tag == "Obstacle") || 
                        (hit.collider.tag == "Grinder") || (hit.collider.tag == "MoveableGrinder") || 
                        (hit.collider.tag == "DestructibleTowers")) {
                        if (hit.collider.transform.parent.gameObject.name != "EditorCursor") {
                            dragging = true;
                            draggedObject = hit.collider.gameObject;
                            draggedObjectFloatPosition = draggedObject.transform.position;
                            initialDraggedObjectPosition = draggedObject.transform.position;
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && dragging == true) {
            // Shift moves every later obstacle by the dragged one's total offset; a drag from z 10
            // to 14 moves each following obstacle 4 units forward.
            if (Input.GetKey(KeyCode.LeftShift)) { //move the following obstacles along
                int index = draggedObject.GetComponent<EditorObstacleController>().obstacleIndex;
                for (int i = index + 1; i < LevelCreator.Instance.level.levelSections[LevelCreator.Instance.currentIndex].obstacles.Count; i++) { 

                    LevelCreator.Instance.level.levelSections[LevelCreator.Instance.currentIndex].obstacles[i].obstaclePosition = LevelCreator.Instance.level.levelSections[LevelCreator.Instance.currentIndex].obstacles[i].obstaclePosition + (draggedObject.transform.position - initialDraggedObjectPosition);

                }
            }

            if (Input.GetKey(KeyCode.D)) { //delete
                int index = draggedObject.GetComponent<EditorObstacleController>().obstacleIndex;
                // The index comes from the last respawn, which matches the list because the list
                // was sorted before that respawn.
                LevelCreator.Instance.level.levelSections[LevelCreator.Instance.currentIndex].obstacles.RemoveAt(index);
            }
            //recalculate stuff

            LevelCreator.Instance.sortObstaclesAccordingToPosition();
            // A drag can carry an obstacle past its neighbours, so the list is sorted again and
            // the respawn renumbers every preview.
            LevelCreator.Instance.calculateDistancesBetweenObstacles();
            LevelCreator.Instance.updateObstacleSection();
            dragging = false;
        }

        if (dragging == false) {
            foreach (InControl.Touch touch in InControl.TouchManager.Touches) {
                // Swipes move the rig along its local z by a tenth of the horizontal finger
                // movement, in the opposite direction.
                gameObject.transform.Translate(new Vector3(0f, 0f, -touch.deltaPosition.x / 10));
            }
        } else {
            foreach (InControl.Touch touch in InControl.TouchManager.Touches) {

                // The unrounded z collects small moves so rounding does not lose them: starting at
                // z 4, moves adding up to 0.7 give 4.7, shown at 5.
                this.draggedObjectFloatPosition = new Vector3(0f, 0f, this.draggedObjectFloatPosition.z + touch.deltaPosition.x / 10);
                this.draggedObject.transform.position = new Vector3(0, this.draggedObject.transform.position.y, (int)Mathf.Round(this.draggedObjectFloatPosition.z));

                // The model entry takes the rounded position every frame, so the list stays in
                // step with the preview.
                LevelCreator.Instance.level.levelSections[LevelCreator.Instance.currentIndex].obstacles[this.draggedObject.GetComponent<EditorObstacleController>().obstacleIndex].obstaclePosition = this.draggedObject.transform.position;
            }
        }
    }

    public void resetCameraPosition() {
        this.gameObject.GetComponent<Transform>().position = Vector3.zero;
    }


    void CheckActions() {
    }
}
