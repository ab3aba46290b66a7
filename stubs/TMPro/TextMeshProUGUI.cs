// Stand-in for TextMeshPro (TMPro): TextMeshProUGUI. Not the library: a UI text that keeps its string.
using UnityEngine;

namespace TMPro {
    /// <summary>A UI text element; the host shows its text while it is enabled and active.</summary>
    public class TextMeshProUGUI : MonoBehaviour {
        public string text = "";
    }
}
