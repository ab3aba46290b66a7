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
        public string tag { get => go.tag; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
    }

    /// <summary>A component that can be enabled; its OnEnable/OnDisable follow enabled and the object's activity.</summary>
    public class Behaviour : Component {
        internal bool enabledFlag = true, awoken, started, live;

        public bool enabled {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled => live;

        /// <summary>Stand-in hook for engine components: called when the behaviour becomes enabled and active.</summary>
        internal virtual void Enabled() { }
    }

    /// <summary>A script: lifecycle methods by name, Invoke, coroutines, SendMessage.</summary>
    public class MonoBehaviour : Behaviour {
        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) =>
            Engine.timers.Add(new Engine.Timer { due = Time.time + time, owner = this, method = methodName });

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
        public void StopAllCoroutines() {
            foreach (var c in Engine.routines) if (ReferenceEquals(c.owner, this)) c.Stop();
        }
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what it waits for.</summary>
    public sealed class Coroutine {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        float wakeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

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
                if (done) return; // stopped from inside
                if (!more) { stack.Pop(); continue; }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) wakeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
