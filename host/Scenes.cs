using UnityEngine;

/// <summary>
/// The scenes of the game, built in code: the engine's part that a scene file does in Unity. The host
/// and the tests register them; SceneManager.LoadScene builds the named one.
/// </summary>
public static partial class Scenes {
    public static void RegisterAll() {
        Engine.RegisterScene("Splash", BuildSplash);
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("GameplayScene", BuildGameplayScene);
        Engine.RegisterScene("CreditsScene", BuildCreditsScene);
        Engine.RegisterScene("LevelEditor", BuildLevelEditor);
    }
}
