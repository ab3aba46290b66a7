// Stand-in for DG.Tweening (DOTween by Demigiant): tweens, sequences, eases. Not DOTween: the least the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Easing curves; OutQuad is the default of a tween.</summary>
    public enum Ease { Linear, OutQuad, OutCubic, InOutCubic, OutBack }

    public enum RotateMode { Fast, LocalAxisAdd }

    /// <summary>A running tween or sequence. Advances in scaled time; killed once complete.</summary>
    public abstract class Tween {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed, complete, started, nested;
        float position;
        int loopsDone;

        /// <summary>Stops the tween where it is; OnComplete does not run.</summary>
        public void Kill() {
            if (killed) return;
            killed = true;
            OnKill();
        }

        internal virtual void OnKill() { }
        internal abstract void Startup();
        internal abstract void Goto(float t, bool end);
        internal virtual void Rewind() { }
        internal float FullDuration => loops > 1 ? duration * loops : duration;
        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal void Advance(float dt) => Seek(position + dt);

        internal void ResetTime() {
            complete = false;
            position = 0;
            loopsDone = 0;
        }

        /// <summary>Moves to total time t since the start; at each loop's end the exact end value, then OnComplete.</summary>
        internal void Seek(float t) {
            if (killed || complete) return;
            if (TargetGone) { killed = true; return; }
            if (!started) { started = true; Startup(); }
            position = t;
            while (!killed) {
                float local = position - loopsDone * duration;
                if (local < duration) { Goto(local, false); return; }
                Goto(duration, true);
                if (killed) return;
                loopsDone++;
                if ((loops >= 0 && loopsDone >= loops) || duration <= 0) {
                    complete = true;
                    onComplete?.Invoke();
                    return;
                }
                Rewind();
            }
        }

        internal static float Eval(Ease e, float t) {
            float u = 1f - t;
            switch (e) {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * u * u * u;
                case Ease.OutBack: {
                    const float s = 1.70158f;
                    float v = t - 1f;
                    return v * v * ((s + 1f) * v + s) + 1f;
                }
                default: return 1f - u * u;
            }
        }
    }

    /// <summary>A tween of one value: setup captures the start value when the tween first runs and returns the
    /// function that applies an eased fraction (1 = exactly the end value).</summary>
    public class Tweener : Tween {
        readonly Func<Action<float>> setup;
        Action<float> apply;
        internal bool restoreOnKill;

        internal Tweener(object target, float duration, Func<Action<float>> setup) {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            TweenManager.Add(this);
        }

        internal override void Startup() => apply = setup();

        internal override void Goto(float t, bool end) =>
            apply(end || duration <= 0 ? 1f : Eval(ease, t / duration));

        /// <summary>Shakes put their object back where it began when killed.</summary>
        internal override void OnKill() {
            if (restoreOnKill && started && !TargetGone) apply(1f);
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline.</summary>
    public sealed class Sequence : Tween {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> items = new List<Item>();

        internal Sequence() {
            ease = Ease.Linear;
            TweenManager.Add(this);
        }

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t) {
            t.nested = true;
            Place(new Item { at = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval) {
            duration += interval;
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback) {
            Place(new Item { at = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        /// <summary>Keeps items in start order, so an earlier tween ends before a later one captures its start.</summary>
        void Place(Item item) {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at) i--;
            items.Insert(i, item);
        }

        internal override void Startup() { }

        internal override void Goto(float t, bool end) {
            foreach (var it in items) {
                if (killed) return;
                if (t < it.at && !end) continue;
                if (it.tween != null) {
                    // Safe mode: a nested tween whose target is gone stops the whole sequence.
                    if (it.tween.TargetGone) { Kill(); return; }
                    if (it.tween.killed || it.tween.complete) continue;
                    float local = t - it.at;
                    it.tween.Seek(end ? Math.Max(local, it.tween.FullDuration) : local);
                } else if (!it.fired) {
                    it.fired = true;
                    it.callback?.Invoke();
                }
            }
        }

        internal override void Rewind() {
            foreach (var it in items) {
                it.fired = false;
                it.tween?.ResetTime();
            }
        }

        internal override void OnKill() {
            foreach (var it in items) it.tween?.Kill();
        }
    }

    /// <summary>Runs the active tweens on the engine's LateTick; clears them when the engine resets.</summary>
    static class TweenManager {
        static readonly List<Tween> active = new List<Tween>();

        static TweenManager() {
            Engine.LateTick += Update;
            Engine.Resetting += () => active.Clear();
        }

        internal static void Add(Tween t) => active.Add(t);

        static void Update() {
            float dt = Time.deltaTime;
            foreach (var t in active.ToArray()) {
                if (t.killed || t.complete || t.nested) continue;
                try {
                    t.Advance(dt);
                } catch (Exception e) {
                    t.killed = true;
                    Engine.Log("[DOTween] tween stopped by an error: " + e);
                }
            }
            active.RemoveAll(t => t.killed || t.complete || t.nested);
        }

        internal static int Kill(object target) {
            int n = 0;
            foreach (var t in active.ToArray()) {
                if (t.killed || t.nested || t.target == null || !t.target.Equals(target)) continue;
                t.Kill();
                n++;
            }
            return n;
        }
    }

    public static class DOTween {
        /// <summary>A new empty sequence; it starts on the next tween update.</summary>
        public static Sequence Sequence() => new Sequence();

        /// <summary>Tweens a float through a getter and a setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            ShortcutExtensions.Float(null, getter.Invoke, setter.Invoke, endValue, duration);

        /// <summary>Kills every running tween of this target; returns how many.</summary>
        public static int Kill(object targetOrId) => TweenManager.Kill(targetOrId);
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>Number of plays; -1 repeats forever (each loop restarts from the start value).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        /// <summary>Tweens play on their own; this only returns the tween.</summary>
        public static T Play<T>(this T t) where T : Tween => t;
    }
}
