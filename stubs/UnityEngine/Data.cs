// Stand-in for UnityEngine (Unity engine): PlayerPrefs, Resources, TextAsset, JsonUtility, ScriptableObject.
// Not Unity: prefs in memory (or a plain file), resources read from Assets/Resources under the working directory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine {
    /// <summary>Stored settings, kept in memory; with FilePath set, also in that file.</summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>Stand-in member: file that keeps the prefs between runs (null = memory only); setting it loads the file.</summary>
        public static string FilePath {
            get => path;
            set {
                path = value;
                values.Clear();
                if (path == null || !File.Exists(path)) return;
                foreach (var line in File.ReadAllLines(path)) {
                    var p = line.Split('\t');
                    if (p.Length < 3) continue;
                    values[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }

        public static void Save() {
            if (path == null) return;
            var lines = new List<string>();
            foreach (var kv in values) {
                string kind = kv.Value is int ? "i" : "f";
                lines.Add(kv.Key + "\t" + kind + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(path, lines);
        }

        internal static void Clear() { path = null; values.Clear(); }
    }

    /// <summary>A text file from Resources.</summary>
    public class TextAsset : Object {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    /// <summary>An asset object that is not in a scene.</summary>
    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    /// <summary>Loads Assets/Resources/&lt;path&gt;.json as TextAsset and &lt;path&gt;.wav as AudioClip; null when missing.</summary>
    public static class Resources {
        static string File0(string path, string ext) {
            var f = Path.Combine(Environment.CurrentDirectory, "Assets", "Resources", path + ext);
            return File.Exists(f) ? f : null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance) {
            Object asset = Find(path, systemTypeInstance);
            if (asset != null) asset.isAsset = true;
            return asset;
        }

        /// <summary>Frees a loaded asset: it is gone (equals null), and a later Load reads it afresh.</summary>
        public static void UnloadAsset(Object assetToUnload) => assetToUnload.destroyed = true;

        static Object Find(string path, Type systemTypeInstance) {
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) {
                var f = File0(path, ".json") ?? File0(path, ".txt");
                if (f != null) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) };
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip))) {
                var f = File0(path, ".wav");
                if (f != null) return AudioClip.FromWav(f);
            }
            return null;
        }
    }

    /// <summary>Public fields only, handed on to System.Text.Json.</summary>
    public static class JsonUtility {
        static readonly JsonSerializerOptions plain = Options(false), pretty = Options(true);

        static JsonSerializerOptions Options(bool indent) => new JsonSerializerOptions {
            IncludeFields = true,
            WriteIndented = indent,
            IndentSize = 4,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver {
                Modifiers = {
                    ti => {
                        if (ti.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = ti.Properties.Count - 1; i >= 0; i--) {
                            var m = ti.Properties[i].AttributeProvider as FieldInfo;
                            if (m == null || m.IsDefined(typeof(NonSerializedAttribute))) { ti.Properties.RemoveAt(i); continue; }
                            var get = ti.Properties[i].Get;
                            var blank = Blank(m.FieldType);
                            if (get != null && blank != null) ti.Properties[i].Get = o => get(o) ?? blank();
                        }
                    }
                }
            }
        };

        /// <summary>What Unity's serializer writes for a null field, having no null for these: "" for a
        /// string, an empty array or list, a serializable class with its defaults.</summary>
        static Func<object> Blank(Type t) {
            if (t == typeof(string)) return () => "";
            if (t.IsArray) return () => Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && t.GetConstructor(Type.EmptyTypes) != null) return () => Activator.CreateInstance(t);
            return null;
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, plain);
    }
}
