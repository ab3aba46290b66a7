// Stand-in for UnityEngine (Unity engine): GUI and the inspector attributes src names. Not Unity: nothing
// is drawn; a button reports a click from the input the host set.
using System;

namespace UnityEngine {
    /// <summary>Immediate-mode controls without drawing.</summary>
    public static class GUI {
        /// <summary>True when the left mouse button is released inside the rect this frame (GUI y runs down from the top).</summary>
        public static bool Button(Rect position, string text) {
            if (!Input.GetMouseButtonUp(0)) return false;
            var m = Input.mousePosition;
            return position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
        public static void Label(Rect position, Texture image) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
