// Stand-in for UnityEngine (Unity engine): Time. Not Unity: the least that lets the scripts run.
namespace UnityEngine {
    /// <summary>Frame times; advanced by Engine.Frame. deltaTime is the fixed step inside FixedUpdate.</summary>
    public static class Time {
        static float frameTime, frameDelta, scale = 1f;
        internal static bool inFixed;

        public static float time => inFixed ? fixedTime : frameTime;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = Mathf.Max(0f, value); }

        internal static void Begin(float dt) {
            frameCount++;
            unscaledTime += dt;
            frameDelta = dt * scale;
            frameTime += frameDelta;
        }

        internal static void Clear() {
            frameTime = frameDelta = 0; scale = 1; inFixed = false;
            unscaledTime = fixedTime = 0; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }
}
