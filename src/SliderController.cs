using UnityEngine;
using UnityEngine.UI;

public class SliderController : MonoBehaviour
{
    public Slider sensitivitySlider;

    // Start is called before the first frame update
    void Start()
    {
        // Defaults to 0.6 when nothing has been saved yet; each change is written straight to
        // PlayerPrefs.
        sensitivitySlider.value = PlayerPrefs.GetFloat("SwipeSensitivity", 0.6f);
    }

    public void OnSliderValueChanged(float value)
    {
        PlayerPrefs.SetFloat("SwipeSensitivity", value);
    }
}
