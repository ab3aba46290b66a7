// Stand-in for UnityEngine (Unity engine): Canvas and CanvasGroup. Not Unity: nothing is drawn; these keep
// their state.
namespace UnityEngine {
    public sealed class Canvas : Behaviour {
    }

    /// <summary>Alpha and input flags for a group of UI elements.</summary>
    public sealed class CanvasGroup : Behaviour {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }
}
