/*
 * Looks up a theme by name and applies its sky profile and background generation settings, then
 * starts background generation.
 */
using Funly.SkyStudio;
using UnityEngine;

public class ThemeController : MonoBehaviour
{
    [System.Serializable]
    public struct Theme
    {
        public string name;
        public SkyProfile skyProfile;
        public GameObject environmentalPrefab;
        public int generationHeight;
        public int generationDepth;
    }

    public static ThemeController Instance;

    public TimeOfDayController skySystemController;

    public Theme[] themes;

    public void setTheme(string theme)
    {
        for (int i = 0; i < themes.Length; i++)
        {
            // Names are compared exactly, and the break keeps the first match.
            if (themes[i].name == theme)
            {
                // Set the skybox using the skyProfile of the specified theme
                skySystemController.skyProfile = themes[i].skyProfile;
                BackgroundGenerator.Instance.initialGenerationHeight = themes[i].generationHeight;
                // Only the prefab's name is passed on to the generator.
                BackgroundGenerator.Instance.objectToGenerateName = themes[i].environmentalPrefab.name;
                BackgroundGenerator.Instance.generationDepth = themes[i].generationDepth;

                break;
            }
        }

        // Generation starts even when no theme matches, using whatever settings the generator
        // already holds.
        BackgroundGenerator.Instance.StartGeneration();
    }

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() { }
}
