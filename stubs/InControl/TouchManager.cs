// Stand-in for InControl (input library): TouchManager and Touch. Not the library: the least the scripts use.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl {
    /// <summary>One screen touch of this frame.</summary>
    public class Touch {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>This frame's touches, read from UnityEngine.Input each frame.</summary>
    public static class TouchManager {
        static readonly List<Touch> touches = new List<Touch>();

        public static ReadOnlyCollection<Touch> Touches { get; } = touches.AsReadOnly();

        internal static void ReadTouches() {
            touches.Clear();
            for (int i = 0; i < Input.touchCount; i++) {
                UnityEngine.Touch t = Input.GetTouch(i);
                touches.Add(new Touch { fingerId = t.fingerId, phase = t.phase, position = t.position, deltaPosition = t.deltaPosition });
            }
        }

        internal static void Clear() { touches.Clear(); }
    }
}
