// Stand-in for Firebase Analytics (Firebase.Analytics): FirebaseAnalytics, Parameter. Not the library: prints each event.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics {
    /// <summary>An event parameter: a name with a text or whole-number value.</summary>
    public class Parameter {
        public string Name { get; }
        public object Value { get; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }

        public override string ToString() { return Name + "=" + Value; }
    }

    /// <summary>Logs analytics events; here each event prints one line.</summary>
    public static class FirebaseAnalytics {
        public const string EventLevelStart = "level_start";
        public const string EventLevelEnd = "level_end";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string ParameterLevelName = "level_name";

        public static void LogEvent(string name, string parameterName, string parameterValue) {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters) {
            Engine.Log("[FirebaseAnalytics] " + name + (parameters.Length > 0 ? " " : "") + string.Join(" ", parameters.Select(p => p.ToString())));
        }
    }
}
