/*
 * Moves the game camera between named presets. Start picks the portrait or landscape preset list
 * from GameManager. ChangeCamera selects a preset by name and starts a coroutine that eases
 * position, rotation and field of view toward it, and the boost methods tween the field of view up
 * and back. Each entry point first kills running DOTween tweens on the camera so field-of-view
 * tweens do not fight each other. Instance is assigned in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour
{
    public static CameraController Instance;
    
    public CameraSettings[] cameras;
    public CameraSettings[] portraitCameras;
    public CameraSettings[] landScapeCameras;


    public float cameraTransitionSpeed = 3.0f;
    /// <summary>
    /// Index into cameras of the current preset; the boost FOV methods read it too, so it must stay
    /// within the selected array.
    /// </summary>
    private int cameraIndex;

  

    private bool changingCameraAngle, changingBoostFOV;

    private Vector3 currentAngle;

    private Coroutine cameraChangeCoroutine, boostFOVCoroutine;

    private float originalFOV;

    private Camera camera;

    [System.Serializable]
    public struct CameraSettings
    {
        public string name;

        [Header("Transform values")]
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 scale;

        [Header("Camera settings")]
        public int FOV;
    }

    void Start()
    {
        Instance = this;
        currentAngle = transform.eulerAngles;
        camera = GetComponent<Camera>();
        originalFOV = camera.fieldOfView;

        if (GameManager.Instance.landscapeOrientation)
        {
            cameras = landScapeCameras;
        }
        else
        {
            cameras = portraitCameras;
        }


    }

    public void showBoostFOV()
    {
        DOTween.Kill(camera);
        camera.DOShakePosition(0.7f, 0.3f, 20, 90, true);
        // Widens the view 30 degrees past the current preset over one second; recoverFOV tweens
        // back to the preset value.
        camera.DOFieldOfView(cameras[cameraIndex].FOV + 30, 1.0f);
    }

    public void recoverFOV()
    {
        DOTween.Kill(camera);
        camera.DOFieldOfView(cameras[cameraIndex].FOV, 1.0f);
    }

    public void ChangeCamera(string cameraName)
    {

        DOTween.Kill(camera);

        // Names are compared exactly and the first match wins; with no match nothing moves, though
        // tweens have already been killed.
        for (int i = 0; i < cameras.Length; i++)
        {
            if (cameras[i].name == (cameraName))
            {
                cameraIndex = i;
                cameraChangeCoroutine = StartCoroutine(MoveAndRotateCameraToNewPosition());
                break;
            }
        }


    }

    IEnumerator MoveAndRotateCameraToNewPosition()
    {
        changingCameraAngle = true;

        float currentLerpTime = 0;

        bool sameRotation = false;



        // cameraTransitionSpeed serves as a duration in seconds, 3 by default.
        while (currentLerpTime <= cameraTransitionSpeed)
        {
            float t = currentLerpTime / cameraTransitionSpeed;
            // Smootherstep curve 6t^5 - 15t^4 + 10t^3: t = 0.5 stays 0.5, while t = 0.25 becomes
            // about 0.10. Each frame lerps from the current value rather than the start, so the
            // camera closes in faster than the curve alone suggests.
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            //Move Camera
            this.transform.localPosition = Vector3.Lerp(transform.localPosition, cameras[cameraIndex].position, t);

            //Rotate Camera
            currentAngle = new Vector3(
                        Mathf.LerpAngle(currentAngle.x, cameras[cameraIndex].rotation.x, t),
                        Mathf.LerpAngle(currentAngle.y, cameras[cameraIndex].rotation.y, t),
                        Mathf.LerpAngle(currentAngle.z, cameras[cameraIndex].rotation.z, t)
            );

            transform.localEulerAngles = currentAngle;

            //Set FOV
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, cameras[cameraIndex].FOV, t);



            currentLerpTime += Time.deltaTime;

            Quaternion startQuat = Quaternion.Euler(currentAngle.x, currentAngle.y, currentAngle.z);
            Quaternion targetQuat = Quaternion.Euler(cameras[cameraIndex].rotation.x, cameras[cameraIndex].rotation.y, cameras[cameraIndex].rotation.z);
            float angle = Quaternion.Angle(startQuat, targetQuat);
            // Ends early once rotation and position match, even if FOV has not arrived.
            sameRotation = Mathf.Abs(angle) < 0.001f;


            if (sameRotation && transform.localPosition == cameras[cameraIndex].position)
            {
                break;
            }

            yield return null;
        }

        DOTween.Kill(camera);
        // Finishes the field of view with a one-second tween whether the loop timed out or ended
        // early.
        camera.DOFieldOfView(cameras[cameraIndex].FOV, 1.0f);

        changingCameraAngle = false;
    }

}
