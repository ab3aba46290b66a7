// Stand-in for HellTap.PoolKit (PoolKit by Hell Tap Entertainment): named pools of reusable prefab instances. Not PoolKit's code.
using System.Collections.Generic;
using UnityEngine;

namespace HellTap.PoolKit {
    /// <summary>Finds the pools that are enabled in the scene by name.</summary>
    public static class PoolKit {
        static readonly Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

        static PoolKit() {
            Engine.Resetting += () => pools.Clear();
        }

        /// <summary>The enabled pool with this name, or null.</summary>
        public static Pool GetPool(string poolName) =>
            poolName != null && pools.TryGetValue(poolName, out var p) && p != null ? p : null;

        internal static void Register(Pool p) {
            if (p.poolName != null) pools[p.poolName] = p;
        }

        internal static void Unregister(Pool p) {
            if (p.poolName != null && pools.TryGetValue(p.poolName, out var q) && ReferenceEquals(q, p)) pools.Remove(p.poolName);
        }

        /// <summary>The registered pool that made this instance, if any.</summary>
        internal static Pool Owner(GameObject go) {
            foreach (var p in pools.Values)
                if (p != null && p.Owns(go)) return p;
            return null;
        }
    }

    /// <summary>A pool set up in the scene with its name and prefabs (GameObject names). Spawning takes a despawned
    /// instance of the prefab or instantiates a new one; instances sit under the pool unless a parent is given.</summary>
    public class Pool : MonoBehaviour {
        public string poolName;
        public GameObject[] prefabs;

        sealed class Instance { public GameObject go; public string prefab; public bool spawned; }
        readonly List<Instance> instances = new List<Instance>();

        void OnEnable() => PoolKit.Register(this);
        void OnDisable() => PoolKit.Unregister(this);
        void OnDestroy() => PoolKit.Unregister(this);

        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation) =>
            SpawnGO(prefabName, position, rotation, null)?.transform;

        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation, Transform parent) =>
            SpawnGO(prefabName, position, rotation, parent)?.transform;

        /// <summary>At the prefab's own position and rotation.</summary>
        public GameObject SpawnGO(string prefabName) {
            GameObject prefab = Prefab(prefabName);
            return prefab == null ? null : Take(prefab, prefab.transform.position, prefab.transform.rotation, null);
        }

        public GameObject SpawnGO(string prefabName, Vector3 position, Quaternion rotation, Transform parent) {
            GameObject prefab = Prefab(prefabName);
            return prefab == null ? null : Take(prefab, position, rotation, parent);
        }

        /// <summary>Deactivates a spawned instance so it can be reused; a second call does nothing.</summary>
        public void Despawn(GameObject go) {
            if (go == null) return;
            Instance inst = Find(go);
            if (inst == null) {
                Pool owner = PoolKit.Owner(go);
                if (owner != null) { owner.Despawn(go); return; }
            } else {
                if (!inst.spawned) return;
                inst.spawned = false;
            }
            go.SetActive(false);
        }

        /// <summary>Despawns every instance this pool has spawned.</summary>
        public void DespawnAll() {
            foreach (var inst in instances.ToArray())
                if (inst.spawned && inst.go != null) Despawn(inst.go);
        }

        internal bool Owns(GameObject go) => Find(go) != null;

        Instance Find(GameObject go) {
            foreach (var inst in instances)
                if (ReferenceEquals(inst.go, go)) return inst;
            return null;
        }

        GameObject Prefab(string prefabName) {
            if (prefabs != null)
                foreach (var p in prefabs)
                    if (p != null && p.name == prefabName) return p;
            Engine.Log("[PoolKit] " + poolName + " has no prefab " + prefabName);
            return null;
        }

        GameObject Take(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent) {
            if (parent == null) parent = transform;
            instances.RemoveAll(i => i.go == null);
            foreach (var inst in instances) {
                if (inst.spawned || inst.prefab != prefab.name) continue;
                inst.spawned = true;
                Transform t = inst.go.transform;
                t.SetParent(parent, false);
                t.position = position;
                t.rotation = rotation;
                inst.go.SetActive(true);
                return inst.go;
            }
            GameObject go = Object.Instantiate(prefab, position, rotation, parent);
            instances.Add(new Instance { go = go, prefab = prefab.name, spawned = true });
            return go;
        }
    }
}
