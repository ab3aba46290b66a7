using UnityEngine;
using Xunit;

public class CameraTests : EngineTest {
    /// <summary>The camera has reached the preset (it stops once its rotation is within Unity's
    /// quaternion tolerance, a fraction of a degree short) and its field of view settled on it.</summary>
    static void AssertAt(Vector3 position, Vector3 rotation, float fov) {
        Transform cam = Camera.main.transform;
        Assert.InRange(Vector3.Distance(cam.localPosition, position), 0f, 0.25f);
        Assert.InRange(Quaternion.Angle(cam.localRotation, Quaternion.Euler(rotation)), 0f, 0.25f);
        Assert.Equal(fov, Camera.main.fieldOfView, 2);
    }

    /// <summary>GameEnd's first section (3 s into its cut scene) names the "End" camera.</summary>
    [Fact]
    public void SectionCameraNameMovesTheCameraToItsPreset() {
        Boot();
        GameManager.Instance.loadLevelByName("GameEnd");
        Do("wait 3.2");
        AssertAt(new Vector3(0, 9, -16), new Vector3(15, 0, 0), 70);
        Do("wait 2.4");
        AssertAt(new Vector3(0, 5, -24), new Vector3(5, 0, 0), 60);
    }

    /// <summary>The landscape "Normal" preset has the starting pose's rotation: the camera still
    /// moves to its position.</summary>
    [Fact]
    public void LandscapeOptionTakesTheLandscapePresets() {
        Do("pref LANDSCAPEORIENTATION 1");
        Boot();
        Do("level 2", "wait 3.3");
        AssertAt(new Vector3(0, 8, -14), new Vector3(15, 0, 0), 55);
    }

    [Fact]
    public void BoostWidensTheFieldOfViewAndBrakeRestoresIt() {
        Boot();
        Do("level 1", "wait 1.5", "key RightArrow", "wait 1.05");
        Assert.Equal(100f, Camera.main.fieldOfView, 2);
        Do("key LeftArrow", "wait 1.05");
        Assert.Equal(70f, Camera.main.fieldOfView, 2);
    }
}
