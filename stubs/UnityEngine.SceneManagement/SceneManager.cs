// Stand-in for UnityEngine.SceneManagement (Unity engine): SceneManager and Scene. Not Unity: scenes are
// builders the host registers (Engine.RegisterScene).
namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    /// <summary>Loads a registered scene at the end of the frame (at once outside a frame).</summary>
    public static class SceneManager {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
    }
}
