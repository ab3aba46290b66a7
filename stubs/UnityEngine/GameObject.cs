// Stand-in for UnityEngine (Unity engine): GameObject. Not Unity: the least that lets the scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>An object in the scene: a transform, components, active state, tag and layer.</summary>
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf0 = true, isPrefab, kept;
        Transform tr;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = (Transform)AttachRaw(rect ? typeof(RectTransform) : typeof(Transform));
            Engine.all.Add(this);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => tr;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelf0;
        public bool activeInHierarchy => !destroyed && activeSelf0 && !isPrefab && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

        internal bool InPrefab {
            get { for (var t = tr; t != null; t = t.parent) if (t.gameObject.isPrefab) return true; return false; }
        }

        public void SetActive(bool value) {
            if (activeSelf0 == value) return;
            activeSelf0 = value;
            Engine.RefreshTree(this);
        }

        /// <summary>Creates a component without lifecycle calls.</summary>
        internal Component AttachRaw(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
            return c;
        }

        public Component AddComponent(Type type) {
            if (typeof(Transform).IsAssignableFrom(type)) {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) {
                    var r = (RectTransform)Activator.CreateInstance(type, true);
                    r.go = this;
                    r.TakeOver(tr);
                    components[components.IndexOf(tr)] = r;
                    tr = r;
                }
                return tr;
            }
            var c = AttachRaw(type);
            if (c is Behaviour b) Engine.Refresh(b);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>Calls the method on every behaviour of this object (not sent to inactive objects).</summary>
        public void SendMessage(string methodName, object value) => Send(methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName) => Send(methodName, null, false, SendMessageOptions.RequireReceiver);

        internal void Send(string method, object value, bool hasArg, SendMessageOptions options) {
            if (!activeInHierarchy) return;
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) any |= Engine.Call(c, method, value, hasArg);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        /// <summary>
        /// A name that contains '/' is matched against the object's own name as a whole here,
        /// whereas Unity treats it as a path down through the hierarchy. As in Unity, only an
        /// object that is active in the hierarchy is found.
        /// </summary>
        public static GameObject Find(string name) {
            foreach (var go in Engine.all)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    internal enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
