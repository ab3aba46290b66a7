// Stand-in for UnityEngine.UI (Unity UI): Graphic, Image, Text, Button, Slider, InputField.
// Not Unity UI: nothing is drawn or laid out; the elements keep their state and events.
using UnityEngine.Events;

namespace UnityEngine.UI {
    /// <summary>Something drawn on a canvas: a color.</summary>
    public abstract class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public sealed class Image : Graphic {
        public enum Type { Simple, Filled }
        public Type type;
        float fill = 1f;
        /// <summary>Kept within 0..1, as Unity's Image keeps it.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public sealed class Text : Graphic {
        public string text = "";
    }

    /// <summary>onClick is what a click does (the host raises it, or sends the method a button names).</summary>
    public sealed class Button : MonoBehaviour {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>A value clamped to min..max; a change raises onValueChanged.</summary>
    public sealed class Slider : MonoBehaviour {
        public class SliderEvent : UnityEvent<float> { }
        public float minValue, maxValue = 1f;
        float val;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value {
            get => val;
            set {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == val) return;
                val = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>Text entry; a change of text raises onValueChanged.</summary>
    public sealed class InputField : MonoBehaviour {
        public class OnChangeEvent : UnityEvent<string> { }
        string value = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public string text {
            get => value;
            set { var v = value ?? ""; if (v == this.value) return; this.value = v; onValueChanged.Invoke(v); }
        }
    }
}
