// Stand-in for UnityEngine (Unity engine): Renderer, MeshRenderer, TrailRenderer, Material, Texture,
// LensFlare, Camera, Screen. Not Unity: nothing is drawn; these keep their state.
namespace UnityEngine {
    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public sealed class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>Surface settings: a color.</summary>
    public sealed class Material : Object {
        public Color color = Color.white;
        internal Material() { }
    }

    /// <summary>Bounds of a unit cube as placed by the transform; material: a copy of the shared one, made on first use.</summary>
    public class Renderer : Component {
        Material own; // the shared material until `material` makes this renderer's own copy (clones share it too)
        [System.NonSerialized] bool mine;
        public Material material {
            get {
                if (!mine) own = new Material { name = name + " (Instance)", color = own?.color ?? Color.white };
                mine = true;
                return own;
            }
        }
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
        public void Clear() { }
    }

    public sealed class LensFlare : Behaviour {
        public float brightness = 1f;
    }

    /// <summary>Field of view and the rays it casts through the screen.</summary>
    public sealed class Camera : Behaviour {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main {
            get {
                foreach (var b in Engine.behaviours) if (b is Camera c && c.live && !c.destroyed && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        /// <summary>A ray from the camera's position through the screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 pos) {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            float x = (2f * pos.x / Screen.width - 1f) * tan * aspect, y = (2f * pos.y / Screen.height - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f).normalized);
        }
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, AutoRotation = 5 }

    /// <summary>A 1080 x 1920 portrait screen; orientation flags kept.</summary>
    public static class Screen {
        public static int width => 1080;
        public static int height => 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        internal static void Clear() {
            orientation = ScreenOrientation.Portrait;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }
}
