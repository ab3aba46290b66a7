// Stand-in for UnityEngine (Unity engine): Debug and Application. Not Unity: the least that lets the
// scripts run.
namespace UnityEngine {
    /// <summary>Log lines go to standard output, as the message itself.</summary>
    public static class Debug {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        public static void LogError(object message) => Log(message);
    }

    /// <summary>The running program: opening an address prints it.</summary>
    public static class Application {
        public static void OpenURL(string url) => Engine.Log("[Application] OpenURL " + url);
    }
}
