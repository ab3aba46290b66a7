// Stand-in for UnityEngine (Unity engine): Physics, Rigidbody, Collider, BoxCollider, Collision,
// RaycastHit, LayerMask. Not Unity: no physics engine, only box overlaps and ray tests on bounds.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Marks an object as a body: pairs with one collide. No dynamics; the flags are kept as state only.</summary>
    public sealed class Rigidbody : Component {
        public bool isKinematic, useGravity = true;
    }

    /// <summary>A collider with world bounds.</summary>
    public abstract class Collider : Component {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public abstract Bounds bounds { get; }
        internal Rigidbody attachedRigidbody {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
    }

    /// <summary>A box in local space (center, size); its bounds enclose the box as placed by the transform.</summary>
    public sealed class BoxCollider : Collider {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => Renderer.Box(transform, center, size);
    }

    /// <summary>What OnCollisionEnter receives: the other collider and its object.</summary>
    public sealed class Collision {
        public Collider collider { get; }
        public Collision(Collider other) { collider = other; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit {
        public Collider collider { get; internal set; }
    }

    /// <summary>Layer names: Unity's built-in ones and the project's.</summary>
    public struct LayerMask {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Towers", "Enemy", "Player" };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
    }

    /// <summary>After each fixed step: OnCollisionEnter to both objects of each pair of colliders that begin
    /// to overlap (one of them with a Rigidbody). Raycasts against collider bounds.</summary>
    public static class Physics {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live() {
            var l = new List<Collider>();
            foreach (var go in Engine.all)
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is Collider k && k.enabled && !k.destroyed) l.Add(k);
            return l;
        }

        internal static void Step() {
            var cols = Live();
            var bounds = cols.ConvertAll(c => c.bounds);
            var bodies = cols.ConvertAll(c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++) {
                    if (bodies[i] == bodies[j]) continue; // both without a body, or the same body
                    if (!bounds[i].Intersects(bounds[j])) continue;
                    var key = (cols[i], cols[j]);
                    now.Add(key);
                    if (!touching.Contains(key)) enter.Add(key);
                }
            touching = now;
            foreach (var (a, b) in enter) {
                if (a.destroyed || b.destroyed) continue;
                a.gameObject.Send("OnCollisionEnter", new Collision(b), true, SendMessageOptions.DontRequireReceiver);
                if (!b.destroyed) b.gameObject.Send("OnCollisionEnter", new Collision(a), true, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static void Clear() => touching.Clear();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
            hitInfo = default;
            float best = maxDistance;
            bool any = false;
            foreach (var c in Live()) {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Slab(ray, c.bounds, out float d) && d <= best) {
                    best = d; any = true;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return any;
        }

        /// <summary>Distance along the ray to where it enters the box (rays starting inside miss, as in Unity).</summary>
        static bool Slab(Ray r, Bounds b, out float dist) {
            float near = 0, far = float.PositiveInfinity;
            Vector3 ro = r.origin, rd = r.direction, bn = b.min, bx = b.max;
            float[] o = { ro.x, ro.y, ro.z }, d = { rd.x, rd.y, rd.z }, min = { bn.x, bn.y, bn.z }, max = { bx.x, bx.y, bx.z };
            dist = 0;
            for (int i = 0; i < 3; i++) {
                float oi = o[i], di = d[i];
                if (Mathf.Abs(di) < 1e-8f) { if (oi < min[i] || oi > max[i]) return false; continue; }
                float t1 = (min[i] - oi) / di, t2 = (max[i] - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                near = Mathf.Max(near, t1); far = Mathf.Min(far, t2);
                if (near > far) return false;
            }
            dist = near;
            return near > 0;
        }
    }
}
