// Stand-in for UnityEngine (Unity engine): Object, with Instantiate, Destroy and DontDestroyOnLoad.
// Not Unity: the least that lets the scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    /// <summary>Base of everything the engine owns; a destroyed object equals null.</summary>
    public class Object {
        internal bool destroyed, isAsset;
        string objName;

        public virtual string name { get => objName; set => objName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destroys at the end of the frame (or after t seconds); an asset is refused, as Unity refuses it.</summary>
        public static void Destroy(Object obj, float t = 0f) {
            if (obj is null || obj.destroyed) return;
            if (obj.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            Engine.QueueDestroy(obj, t);
        }

        /// <summary>Keeps the object's root through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target) {
            var go = target is Component c ? c.gameObject : target as GameObject;
            // Unity acts only on root objects, or components on root objects, and for any other
            // object only logs a warning. This stub instead keeps the root of whatever object it
            // is given.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, true, position, rotation);

        static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also instantiate other Objects, such as a ScriptableObject. This stub
            // throws for anything that is neither a GameObject nor a component.
            if (srcGo == null) throw new ArgumentException("Only GameObjects and components can be instantiated here.");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy;
            Engine.suspend++;
            try {
                copy = CloneTree(srcGo, map, pairs);
                copy.name = srcGo.name + "(Clone)";
                foreach (var (a, b) in pairs) CopyFields(a, b, map);
                copy.transform.SetParent(parent, false);
                if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
            } finally { Engine.suspend--; }
            Engine.RefreshTree(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs) {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.activeSelf0 = src.activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            foreach (var c in src.components) {
                if (c is Transform) continue;
                var n = go.AttachRaw(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var t in src.transform.children) CloneTree(t.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>Copies instance fields of the component's own classes, remapping references into the clone.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
            // Private fields are copied here as well, although Unity copies only serialized
            // fields. Readonly fields, delegate fields and fields marked NonSerialized keep the
            // new component's own initial values. Because Remap copies only engine objects, arrays
            // and List<T>, any other object held in a field is shared by the original and the
            // clone rather than copied.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map) {
            switch (v) {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Events.IEventCopy e: return e.Copy(map);
                case Array a: {
                    var n = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                    return n;
                }
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>): {
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) n.Add(Remap(e, map));
                    return n;
                }
                default: return v;
            }
        }
    }
}
