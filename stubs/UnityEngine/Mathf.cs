// Stand-in for UnityEngine (Unity engine): Mathf. Not Unity: the least that lets the scripts run.
using System;

namespace UnityEngine {
    /// <summary>Float math helpers with Unity's names and behaviour.</summary>
    public static class Mathf {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float f) => MathF.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Tan(float f) => MathF.Tan(f);
        // Unity rounds halves to even, as Math.Round does.
        public static float Round(float f) => MathF.Round(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        /// <summary>Lerp the short way round 360 degrees.</summary>
        public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);
        /// <summary>Shortest difference from current to target, in -180..180.</summary>
        public static float DeltaAngle(float current, float target) {
            float d = Repeat(target - current, 360f);
            return d > 180f ? d - 360f : d;
        }
        public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0f, length);

        /// <summary>A critically damped spring towards target the short way round, over Time.deltaTime; never
        /// overshoots it. The result is not wrapped into 0..360.</summary>
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime) {
            target = current + DeltaAngle(current, target);
            smoothTime = MathF.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime, deltaTime = Time.deltaTime;
            float k = omega * deltaTime;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k); // approximates e^-k
            float change = current - target;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            float result = target + (change + temp) * decay;
            if (target - current > 0f == result > target) {
                result = target;
                currentVelocity = 0f;
            }
            return result;
        }
    }
}
