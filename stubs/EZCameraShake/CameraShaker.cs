// Stand-in for EZ Camera Shake (EZCameraShake): CameraShaker, CameraShakeInstance. Not the library: written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake {
    /// <summary>One shake: smooth noise scaled by magnitude and by its fade (0..1).</summary>
    public class CameraShakeInstance {
        internal float Magnitude, Roughness;
        internal Vector3 PositionInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        internal Vector3 RotationInfluence = Vector3.one;

        readonly float fadeInTime, fadeOutTime;
        readonly bool once;
        readonly Vector3 seed;
        float fade, tick;
        bool fadingOut;

        internal CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime, bool once) {
            Magnitude = magnitude;
            Roughness = roughness;
            this.fadeInTime = fadeInTime;
            this.fadeOutTime = fadeOutTime;
            this.once = once;
            seed = new Vector3(Random.Range(0f, 100f), Random.Range(0f, 100f), Random.Range(0f, 100f));
            if (fadeInTime <= 0f) fade = 1f;
        }

        /// <summary>True once a shake that fades out has reached zero.</summary>
        internal bool Faded => fadingOut && fade <= 0f;

        /// <summary>Advances by dt and returns this frame's offset (before the influences).</summary>
        internal Vector3 Step(float dt) {
            if (fadingOut) {
                fade = fadeOutTime > 0f ? Mathf.Max(0f, fade - dt / fadeOutTime) : 0f;
            } else if (fade < 1f) {
                fade = Mathf.Min(1f, fade + dt / fadeInTime);
            }
            if (once && fade >= 1f) fadingOut = true;
            tick += dt * Roughness;
            return new Vector3(Noise(tick, seed.x), Noise(tick, seed.y), Noise(tick, seed.z)) * (Magnitude * fade);
        }

        /// <summary>Smooth noise in -1..1 from a mix of sines.</summary>
        static float Noise(float t, float s) {
            return (Mathf.Sin(t * 1.3f + s) + 0.5f * Mathf.Sin(t * 2.9f + s * 1.7f) + 0.25f * Mathf.Sin(t * 6.1f + s * 2.3f)) / 1.75f;
        }
    }

    /// <summary>Shakes its transform: each Update sets local position and rotation to the rest pose
    /// plus the sum of the running shakes; disabling it returns to the rest pose and stops shaking.</summary>
    public class CameraShaker : MonoBehaviour {
        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 restPosition, restRotation;
        bool rested;

        /// <summary>A shake that fades in and lasts.</summary>
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime) {
            CameraShakeInstance s = new CameraShakeInstance(magnitude, roughness, fadeInTime, 0f, false);
            shakes.Add(s);
            return s;
        }

        /// <summary>A shake that fades in, then out, then ends.</summary>
        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) {
            CameraShakeInstance s = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime, true);
            shakes.Add(s);
            return s;
        }

        void Update() {
            if (!rested) {
                restPosition = transform.localPosition;
                restRotation = transform.localEulerAngles;
                rested = true;
            }
            Vector3 pos = Vector3.zero, rot = Vector3.zero;
            for (int i = shakes.Count - 1; i >= 0; i--) {
                CameraShakeInstance s = shakes[i];
                Vector3 offset = s.Step(Time.deltaTime);
                if (s.Faded) { shakes.RemoveAt(i); continue; }
                pos += CameraUtilities.MultiplyVectors(offset, s.PositionInfluence);
                rot += CameraUtilities.MultiplyVectors(offset, s.RotationInfluence);
            }
            transform.localPosition = restPosition + pos;
            transform.localEulerAngles = restRotation + rot;
        }

        void OnDisable() {
            if (!rested) return;
            transform.localPosition = restPosition;
            transform.localEulerAngles = restRotation;
            rested = false;
        }
    }
}
