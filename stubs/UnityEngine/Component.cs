// Stand-in for UnityEngine (Unity engine): Component, Behaviour, MonoBehaviour and coroutines.
// Not Unity: the least that lets the scripts run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>A part of a GameObject.</summary>
    public class Component : Object {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public bool CompareTag(string t) => go.tag == t;
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
    }

    /// <summary>A component that can be enabled; its OnEnable/OnDisable follow enabled and the object's activity.</summary>
    public class Behaviour : Component {
        internal bool enabledFlag = true, awoken, started, live;

        public bool enabled {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled => live;
    }

    /// <summary>A script: lifecycle methods by name, Invoke, coroutines, SendMessage.</summary>
    public class MonoBehaviour : Behaviour {
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) =>
            Engine.timers.Add(new Engine.Timer { due = Time.time + time, owner = this, method = methodName });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { due = Time.time + time, owner = this, method = methodName, repeat = Mathf.Max(repeatRate, 1e-4f) });
        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == (Object)this && t.method != null);
        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == (Object)this && t.method == methodName);
        public bool IsInvoking(string methodName) => Engine.timers.Exists(t => t.owner == (Object)this && t.method == methodName);

        /// <summary>Runs the routine to its first yield now, then on the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.routines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName) {
            var m = Engine.Methods(GetType(), methodName);
            foreach (var mi in m)
                if (mi.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
                    return StartCoroutine((IEnumerator)mi.Invoke(this, null));
            return null;
        }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(IEnumerator routine) {
            foreach (var c in Engine.routines) if (c.owner == this && c.root == routine) c.Stop();
        }
        public void StopAllCoroutines() {
            foreach (var c in Engine.routines) if (ReferenceEquals(c.owner, this)) c.Stop();
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of nested enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        float wakeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

        internal void Stop() { done = true; stack.Clear(); }

        internal bool Ready() {
            switch (wait) {
                case WaitForSeconds _: return Time.time + 1e-5f >= wakeAt;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        internal void Step() {
            while (!done) {
                if (owner.destroyed || stack.Count == 0) { done = true; return; }
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); } catch (Exception e) { Engine.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) wakeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Yield that waits while keepWaiting is true (run as a nested routine).</summary>
    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction {
        public float waitTime;
        float until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting {
            get {
                if (until < 0) until = Time.unscaledTime + waitTime;
                if (Time.unscaledTime + 1e-5f < until) return true;
                until = -1;
                return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction {
        readonly Func<bool> f;
        public WaitUntil(Func<bool> predicate) { f = predicate; }
        public override bool keepWaiting => !f();
    }
    public sealed class WaitWhile : CustomYieldInstruction {
        readonly Func<bool> f;
        public WaitWhile(Func<bool> predicate) { f = predicate; }
        public override bool keepWaiting => f();
    }
}
