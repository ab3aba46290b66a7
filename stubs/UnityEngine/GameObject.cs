// Stand-in for UnityEngine (Unity engine): GameObject. Not Unity: the least that lets the scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>An object in the scene: a transform, components, active state, tag and layer.</summary>
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf0 = true, isPrefab, kept;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = (Transform)AttachRaw(rect ? typeof(RectTransform) : typeof(Transform));
            Engine.all.Add(this);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelf0;
        public bool activeInHierarchy => !destroyed && activeSelf0 && !isPrefab && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }

        internal bool InPrefab {
            get { for (var t = tr; t != null; t = t.parent) if (t.gameObject.isPrefab) return true; return false; }
        }

        public void SetActive(bool value) {
            if (activeSelf0 == value) return;
            activeSelf0 = value;
            Engine.RefreshTree(this);
        }

        public bool CompareTag(string t) => tag == t;

        /// <summary>Creates a component without lifecycle calls.</summary>
        internal Component AttachRaw(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
            return c;
        }

        public Component AddComponent(Type type) {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            var c = AttachRaw(type);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { r.m_Type0, r.m_Type1 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            if (c is Behaviour b) Engine.Refresh(b);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) {
            foreach (var c in components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() {
            var l = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) {
            if (!includeInactive && !activeInHierarchy) return default;
            var c = GetComponent(typeof(T));
            if (c != null) return (T)(object)c;
            foreach (var t in tr.children) {
                var r = t.gameObject.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var l = new List<T>();
            Collect(this, l, includeInactive);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> l, bool inactive) {
            if (!inactive && !g.activeInHierarchy) return;
            l.AddRange(g.GetComponents<T>());
            foreach (var t in g.tr.children) Collect(t.gameObject, l, inactive);
        }
        public T GetComponentInParent<T>() {
            for (var t = tr; t != null; t = t.parent) {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        /// <summary>Calls the method on every behaviour of this object (not sent to inactive objects).</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => Send(methodName, value, true, options);
        public void SendMessage(string methodName) => Send(methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, false, options);

        internal void Send(string method, object value, bool hasArg, SendMessageOptions options) {
            if (!activeInHierarchy) return;
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) any |= Engine.Call(c, method, value, hasArg);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name) {
            foreach (var go in Engine.all)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (var go in Engine.all) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>Adds the named components along with the one that carries it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
