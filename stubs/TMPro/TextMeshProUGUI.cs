// Stand-in for TextMeshPro (TMPro): TextMeshProUGUI. Not the library: a UI text that keeps its string.
using UnityEngine.UI;

namespace TMPro {
    /// <summary>A UI text element (a Graphic with a color); the host shows its text while it is enabled and active.</summary>
    public class TextMeshProUGUI : Graphic {
        public string text = "";
    }
}
