// Stand-in for UnityEngine (Unity engine): the player loop that Unity runs. Not Unity: the stand-in's own
// class (hooks for the host and tests), the least that lets the scripts run as a scene would.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    /// <summary>The frame loop, scenes, lifecycle calls and timers; stepped by the host.</summary>
    public static class Engine {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        internal static bool building;
        internal static int suspend;
        static bool inFrame, loading;
        static string pendingScene;
        internal static string activeScene = "";

        public static event Action EarlyUpdate, LateTick, Resetting;

        /// <summary>No lifecycle calls while a scene is built or a clone is made.</summary>
        internal static bool Quiet => building || suspend > 0;

        /// <summary>Every live object that is not a prefab.</summary>
        public static IEnumerable<GameObject> Objects {
            get { foreach (var go in all.ToArray()) if (!go.destroyed && !go.InPrefab) yield return go; }
        }

        public static void Log(string line) { Console.Out.WriteLine(line); Console.Out.Flush(); }

        /// <summary>Logs a script's exception as Unity does, and the loop goes on.</summary>
        internal static void LogException(Exception e) {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            var lines = new List<string> { "[Exception] " + e.GetType().FullName + ": " + e.Message };
            foreach (var l in (e.StackTrace ?? "").Split('\n'))
                if (!l.Contains("System.Reflection") && !l.Contains("InvokeStub_") && !l.Contains("UnityEngine.Engine.")) lines.Add(l.TrimEnd());
            Log(string.Join("\n", lines));
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Marks an object as an asset: never active, never awoken, cloned by Instantiate.</summary>
        public static void MakePrefab(GameObject go) {
            bool was = go.activeInHierarchy;
            go.isPrefab = true;
            if (was) RefreshTree(go);
        }

        /// <summary>Runs frames of 1/60 s until that much unscaled time has passed.</summary>
        public static void Run(float seconds) {
            float end = Time.unscaledTime + seconds - 1e-4f;
            while (Time.unscaledTime < end) Frame();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame(float dt = 1f / 60f) {
            inFrame = true;
            try {
                // Time moves on by the given dt, 1/60 s unless another is passed, whereas Unity's
                // deltaTime follows the real time each frame takes.
                Time.Begin(dt);
                Input.BeginFrame(dt);
                Raise(EarlyUpdate);
                float fdt = Time.fixedDeltaTime;
                // Every fixed step that fits up to Time.time runs, with no limit like Unity's
                // maximumDeltaTime: starting from equal times with a fixedDeltaTime of 0.02,
                // Frame(1f) runs 50 rounds of FixedUpdate and physics within this one frame.
                while (Time.fixedTime + fdt <= Time.time + 1e-5f) {
                    Time.fixedTime += fdt;
                    Time.inFixed = true;
                    try {
                        StartPending();
                        CallAll("FixedUpdate");
                        Physics.Step();
                    } finally { Time.inFixed = false; }
                }
                StartPending();
                CallAll("Update");
                RunRoutines();
                RunTimers();
                Raise(LateTick);
                CallAll("LateUpdate");
                // OnGUI is called once a frame here, whereas Unity calls it once per GUI event and
                // so often several times a frame.
                CallAll("OnGUI");
                Sweep();
            } finally { inFrame = false; }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        static void Raise(Action a) {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList()) {
                try { d(); } catch (Exception e) { LogException(e); }
            }
        }

        static void StartPending() {
            for (int i = 0; i < behaviours.Count; i++) {
                var b = behaviours[i];
                if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            }
        }

        static void CallAll(string method) {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, method);
        }

        // ---- reflection ----

        /// <summary>Instance methods named so, public or private, most derived class first.</summary>
        internal static MethodInfo[] Methods(Type type, string name) {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls a method by name: with no parameter, or with one when an argument is given
        /// (a parameterless one takes any argument, as SendMessage does); true when one was found.</summary>
        internal static bool Call(Object target, string method, object arg = null, bool hasArg = false) {
            MethodInfo pick = null;
            foreach (var m in Methods(target.GetType(), method)) {
                int n = m.GetParameters().Length;
                if (n == (hasArg ? 1 : 0)) { pick = m; break; }
                if (hasArg && n == 0 && pick == null) pick = m;
            }
            if (pick == null) return false;
            var ps = pick.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg };
            try {
                var r = pick.Invoke(target, args);
                // Any method called by name that returns an IEnumerator is started as a coroutine,
                // Awake and Update included, whereas Unity runs Start and some messages as
                // coroutines but not those two.
                if (r is System.Collections.IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            } catch (Exception e) { LogException(e); }
            return true;
        }

        // ---- lifecycle ----

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Behaviour b) {
            if (Quiet || b.destroyed) return;
            var go = b.gameObject;
            if (!b.awoken && go.activeInHierarchy) {
                b.awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake");
                if (b.destroyed) return;
            }
            bool active = go.activeInHierarchy;
            bool want = active && b.enabled && b.awoken;
            if (want && !b.live) { b.live = true; if (b is MonoBehaviour) Call(b, "OnEnable"); else b.Enabled(); }
            else if (!want && b.live) { b.live = false; if (b is MonoBehaviour) Call(b, "OnDisable"); }
            if (!active && b is MonoBehaviour m) m.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject go) {
            if (Quiet) return;
            foreach (var c in go.components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (var t in go.transform.children.ToArray()) RefreshTree(t.gameObject);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object o, float t) {
            if (t > 0) Schedule(t, () => QueueDestroy(o, 0), null);
            else if (!doomed.Contains(o)) doomed.Add(o);
        }

        static void Sweep() {
            for (int n = 0; doomed.Count > 0 && n < 100; n++) {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            all.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(r => r.done);
        }

        internal static void DestroyNow(Object o) {
            if (o is null || o.destroyed) return;
            if (o is GameObject go) {
                go.transform.DetachFromParent();
                DestroyTree(go);
            } else if (o is Component c) {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                c.gameObject.components.Remove(c);
                DestroyComponent(c);
            } else o.destroyed = true;
        }

        static void DestroyTree(GameObject go) {
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            foreach (var t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c) {
            if (c.destroyed) return;
            if (c is Behaviour b) {
                if (b.live) { b.live = false; if (b is MonoBehaviour) Call(b, "OnDisable"); }
                if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy");
                if (b is MonoBehaviour m) m.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        // ---- timers ----

        internal sealed class Timer {
            public float due;
            public Object owner;
            public string method;
            public Action action;
        }

        /// <summary>Runs an action after a delay on scaled time (skipped when the owner is gone).</summary>
        internal static void Schedule(float delay, Action action, Object owner) {
            timers.Add(new Timer { due = Time.time + delay, action = action, owner = owner });
        }

        static void RunTimers() {
            while (true) {
                Timer next = null;
                foreach (var t in timers) if (t.due <= Time.time + 1e-5f && (next == null || t.due < next.due)) next = t;
                if (next == null) return;
                timers.Remove(next);
                if (next.owner is not null && next.owner.destroyed) continue;
                if (next.action != null) {
                    try { next.action(); } catch (Exception e) { LogException(e); }
                } else if (!Call(next.owner, next.method))
                    Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called.");
            }
        }

        static void RunRoutines() {
            foreach (var r in routines.ToArray()) if (!r.done && r.Ready()) r.Step();
        }

        // ---- scenes ----

        internal static void LoadScene(string name) {
            if (inFrame || loading) { pendingScene = name; return; }
            if (!scenes.TryGetValue(name, out var build)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            loading = true;
            try {
                foreach (var go in all.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.kept && !go.isPrefab) {
                        go.transform.DetachFromParent();
                        DestroyTree(go);
                    }
                Sweep();
                activeScene = name;
                building = true;
                try { build(); } catch (Exception e) { LogException(e); } finally { building = false; }
                foreach (var b in behaviours.ToArray()) Refresh(b);
            } finally { loading = false; }
            if (pendingScene != null && !inFrame) { var s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        /// <summary>Destroys everything, clears time, input, prefs and scene, then raises Resetting.</summary>
        public static void Reset() {
            foreach (var go in all.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyTree(go);
            all.Clear(); behaviours.Clear(); routines.Clear(); timers.Clear(); doomed.Clear();
            pendingScene = null; activeScene = ""; building = false; suspend = 0;
            Time.Clear(); Input.Clear(); PlayerPrefs.Clear(); Physics.Clear(); Screen.Clear();
            Raise(Resetting);
        }
    }
}
