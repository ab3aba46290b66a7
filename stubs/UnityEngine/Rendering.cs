// Stand-in for UnityEngine (Unity engine): Renderer, MeshRenderer, TrailRenderer, Material, Texture,
// Light, LensFlare, Camera, Screen. Not Unity: nothing is drawn; these keep their state.
namespace UnityEngine {
    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public sealed class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public sealed class Shader : Object {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Surface settings; a renderer's material is its own copy.</summary>
    public sealed class Material : Object {
        public Color color = Color.white;
        public Shader shader;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { name = source.name; color = source.color; shader = source.shader; mainTexture = source.mainTexture; }
        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
        public Color GetColor(string propertyName) => color;
    }

    /// <summary>Bounds of a unit cube as placed by the transform; material instanced on first use.</summary>
    public class Renderer : Component {
        bool on = true;
        public Material sharedMaterial;
        [System.NonSerialized] Material own;
        public bool enabled { get => on; set => on = value; }
        public bool isVisible => on && go.activeInHierarchy;
        public Material material {
            get {
                if (own == null) own = new Material(sharedMaterial ?? new Material((Shader)null)) { name = (sharedMaterial?.name ?? "Default") + " (Instance)" };
                return own;
            }
            set { own = value; sharedMaterial = value; }
        }
        public Material[] materials { get => new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
        public Bounds bounds => Box(transform, Vector3.zero, Vector3.one);

        internal static Bounds Box(Transform t, Vector3 center, Vector3 size) {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++) {
                var c = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var w = t.TransformPoint(c);
                min = Vector3.Min(min, w); max = Vector3.Max(max, w);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class TrailRenderer : Renderer {
        public float time = 5f;
        public bool emitting = true;
        public void Clear() { }
    }

    public sealed class Light : Behaviour {
        public Color color = Color.white;
        public float intensity = 1f, range = 10f;
    }
    public sealed class LensFlare : Behaviour {
        public float brightness = 1f, fadeSpeed = 3f;
        public Color color = Color.white;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>Field of view and the rays it casts through the screen.</summary>
    public sealed class Camera : Behaviour {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
        public bool orthographic;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main {
            get {
                foreach (var b in Engine.behaviours) if (b is Camera c && c.live && !c.destroyed && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        /// <summary>A ray from the camera's position through the screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 pos) {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (2f * pos.x / Screen.width - 1f) * tan * aspect, y = (2f * pos.y / Screen.height - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f).normalized);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (l.z == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return new Vector3((l.x / (l.z * tan * aspect) + 1f) * 0.5f * Screen.width, (l.y / (l.z * tan) + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    /// <summary>A 1080 x 1920 portrait screen unless SetResolution says otherwise; orientation flags kept.</summary>
    public static class Screen {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi => 326f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
        internal static void Clear() {
            width = 1080; height = 1920; orientation = ScreenOrientation.Portrait;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }
}
