/*
 * Two static Vector3 helpers for the camera shake code.
 */
using UnityEngine;

namespace EZCameraShake
{
    public class CameraUtilities
    {
        public static Vector3 SmoothDampEuler(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            Vector3 vector;
            // SmoothDampAngle works per axis and takes the short way round, so going from 350 to
            // 10 degrees moves 20 degrees; each axis updates its own velocity component.
            vector.x = Mathf.SmoothDampAngle(current.x, target.x, ref velocity.x, smoothTime);
            vector.y = Mathf.SmoothDampAngle(current.y, target.y, ref velocity.y, smoothTime);
            vector.z = Mathf.SmoothDampAngle(current.z, target.z, ref velocity.z, smoothTime);
            return vector;
        }

        public static Vector3 MultiplyVectors(Vector3 v, Vector3 w)
        {
            // Component-wise product: (1,2,3) by (4,5,6) gives (4,10,18). v is a struct copy, so
            // the caller's vector is unchanged.
            v.x *= w.x;
            v.y *= w.y;
            v.z *= w.z;
            return v;
        }
    }
}
