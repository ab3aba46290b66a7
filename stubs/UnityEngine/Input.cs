// Stand-in for UnityEngine (Unity engine): Input, KeyCode, Touch. Not Unity: the state is set by the host
// through the stand-in members (PressKey, HoldKey, SetMouseButton, ...), not read from devices.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Keys, mouse and touches as the host set them; a press is down for one frame. The Horizontal and
    /// Vertical axes follow the arrow and WASD keys as Unity's default axes do.</summary>
    public static class Input {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();
        static Vector2 scrollNext, scroll;
        static Touch[] touchNext, touchNow = new Touch[0];
        static float horizontal, vertical;

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta => scroll;
        public static int touchCount => touchNow.Length;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0f;
        public static Touch GetTouch(int index) => touchNow[index];

        // ---- stand-in members for the host ----

        /// <summary>Key down (and held) for the next frame, up the frame after.</summary>
        public static void PressKey(KeyCode key) { queued.Add((key, true)); queued.Add((key, false)); }
        /// <summary>Holds or releases a key from the next frame on.</summary>
        public static void HoldKey(KeyCode key, bool isHeld) => queued.Add((key, isHeld));
        public static void SetMouseButton(int button, bool isDown) => queued.Add((KeyCode.Mouse0 + button, isDown));
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        /// <summary>Scroll for the next frame only.</summary>
        public static void SetScroll(float y) => scrollNext = new Vector2(0, y);
        /// <summary>One touch for the next frame.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position, Vector2 deltaPosition) =>
            touchNext = new[] { new Touch { phase = phase, position = position, deltaPosition = deltaPosition } };

        internal static void BeginFrame(float dt) {
            down.Clear(); up.Clear();
            var seen = new HashSet<KeyCode>(); // one change per key and frame; the rest wait
            var rest = new List<(KeyCode, bool)>();
            foreach (var (k, press) in queued) {
                if (seen.Contains(k)) { rest.Add((k, press)); continue; }
                seen.Add(k);
                if (press && !held.Contains(k)) { held.Add(k); down.Add(k); }
                else if (!press && held.Contains(k)) { held.Remove(k); up.Add(k); }
            }
            queued.Clear();
            queued.AddRange(rest);
            scroll = scrollNext; scrollNext = Vector2.zero;
            touchNow = touchNext ?? new Touch[0]; touchNext = null;
            horizontal = Axis(horizontal, KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A, dt);
            vertical = Axis(vertical, KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S, dt);
        }

        /// <summary>Toward +1 or -1 at 3 a second while a key of that side is held, back to 0 at 3 a second,
        /// snapping to 0 on reversal.</summary>
        static float Axis(float value, KeyCode plus, KeyCode altPlus, KeyCode minus, KeyCode altMinus, float dt) {
            int target = (GetKey(plus) || GetKey(altPlus) ? 1 : 0) - (GetKey(minus) || GetKey(altMinus) ? 1 : 0);
            float step = 3 * dt;
            if (value * target < 0) value = 0;
            if (target != 0) return Mathf.Clamp(value + target * step, -1, 1);
            return Mathf.Abs(value) <= step ? 0 : value - (value > 0 ? step : -step);
        }

        internal static void Clear() {
            held.Clear(); down.Clear(); up.Clear(); queued.Clear();
            scroll = scrollNext = Vector2.zero; touchNext = null; touchNow = new Touch[0]; mousePosition = Vector3.zero;
            horizontal = vertical = 0;
        }
    }
}
