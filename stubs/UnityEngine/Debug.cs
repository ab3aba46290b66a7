// Stand-in for UnityEngine (Unity engine): Debug and Application. Not Unity: the least that lets the
// scripts run.
using System;

namespace UnityEngine {
    /// <summary>Log lines go to standard output, as the message itself.</summary>
    public static class Debug {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Log(message);
        public static void LogWarning(object message, Object context) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void LogError(object message, Object context) => Log(message);
        public static void LogException(Exception exception) => Engine.LogException(exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
        public static void Break() { }
        public static bool isDebugBuild => true;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { English = 10, Unknown = 43 }

    /// <summary>The running program: platform, quitting, opening addresses (printed).</summary>
    public static class Application {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static string version => "1.0";
        public static string productName => "Game";
        public static string identifier => "com.example.game";
        public static string persistentDataPath => Environment.CurrentDirectory;
        public static string dataPath => System.IO.Path.Combine(Environment.CurrentDirectory, "Assets");
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static void OpenURL(string url) => Engine.Log("[Application] OpenURL " + url);
        public static void Quit() => Engine.Log("[Application] Quit");
    }
}
