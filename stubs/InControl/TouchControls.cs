// Stand-in for InControl (input library): TouchControl, TouchSwipeControl, TouchButtonControl. Not the library: the least the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl {
    /// <summary>Base of the on-screen touch controls. Enabled controls on active objects get the
    /// touches: a touch belongs to the control it began in (buttons before swipe areas).</summary>
    public abstract class TouchControl : MonoBehaviour {
        public enum ButtonTarget {
            None, DPadUp, DPadDown, DPadLeft, DPadRight, Action1, Action3, Action4
        }

        static readonly List<TouchControl> enabledControls = new List<TouchControl>();
        static readonly Dictionary<int, TouchControl> owners = new Dictionary<int, TouchControl>();

        protected virtual void OnEnable() {
            if (!enabledControls.Contains(this)) enabledControls.Add(this);
        }

        protected virtual void OnDisable() {
            enabledControls.Remove(this);
            foreach (KeyValuePair<int, TouchControl> kv in new List<KeyValuePair<int, TouchControl>>(owners))
                if (kv.Value == this) owners.Remove(kv.Key);
            ReleaseAll();
        }

        /// <summary>The device control for a target, or null for None.</summary>
        protected static InputControl Control(ButtonTarget target) {
            if (target == ButtonTarget.None) return null;
            return InputManager.ActiveDevice.GetControl(Enum.Parse<InputControlType>(target.ToString()));
        }

        internal abstract bool Claims(Vector2 position);
        internal virtual int Priority => 0;
        internal virtual void BeginFrame() { }
        internal abstract void HandleTouch(Touch touch);
        internal abstract void ReleaseAll();

        /// <summary>Gives each touch of this frame to the control that owns its finger.</summary>
        internal static void ProcessTouches(IList<Touch> touches) {
            foreach (TouchControl c in enabledControls.ToArray()) c.BeginFrame();
            foreach (Touch t in touches) {
                TouchControl owner = null;
                if (t.phase == TouchPhase.Began) {
                    foreach (TouchControl c in enabledControls)
                        if (c.Claims(t.position) && (owner == null || c.Priority > owner.Priority)) owner = c;
                    if (owner != null) owners[t.fingerId] = owner; else owners.Remove(t.fingerId);
                } else {
                    owners.TryGetValue(t.fingerId, out owner);
                }
                if (owner != null) owner.HandleTouch(t);
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) owners.Remove(t.fingerId);
            }
        }

        internal static void Clear() {
            enabledControls.Clear();
            owners.Clear();
        }
    }

    /// <summary>Swipe area: a touch that moves past sensitivity * Screen.height from where it began
    /// presses the up/down/left/right target by its main direction (once per touch, for one frame);
    /// a touch that ends without such a move presses the tap target.</summary>
    public class TouchSwipeControl : TouchControl {
        public ButtonTarget upTarget = ButtonTarget.None;
        public ButtonTarget downTarget = ButtonTarget.None;
        public ButtonTarget leftTarget = ButtonTarget.None;
        public ButtonTarget rightTarget = ButtonTarget.None;
        public ButtonTarget tapTarget = ButtonTarget.None;
        /// <summary>Share of Screen.height a touch must move to count as a swipe.</summary>
        public float sensitivity = 0.1f;
        /// <summary>Screen pixels; width 0 means the whole screen.</summary>
        public Rect activeArea;

        readonly Dictionary<int, Vector2> starts = new Dictionary<int, Vector2>();
        readonly HashSet<int> swiped = new HashSet<int>();
        readonly List<InputControl> pressed = new List<InputControl>();

        internal override bool Claims(Vector2 position) {
            return activeArea.width <= 0f || activeArea.Contains(position);
        }

        /// <summary>Presses last only one frame: release them before this frame's touches.</summary>
        internal override void BeginFrame() {
            foreach (InputControl c in pressed) c.SetPressed(false);
            pressed.Clear();
        }

        internal override void HandleTouch(Touch touch) {
            int id = touch.fingerId;
            if (touch.phase == TouchPhase.Began) {
                starts[id] = touch.position;
                swiped.Remove(id);
                return;
            }
            if (!starts.TryGetValue(id, out Vector2 start)) return;
            if (touch.phase == TouchPhase.Canceled) { Forget(id); return; }
            if (!swiped.Contains(id)) {
                Vector2 d = touch.position - start;
                if (d.magnitude > sensitivity * Screen.height) {
                    swiped.Add(id);
                    if (Mathf.Abs(d.x) > Mathf.Abs(d.y)) Press(d.x > 0f ? rightTarget : leftTarget);
                    else Press(d.y > 0f ? upTarget : downTarget);
                } else if (touch.phase == TouchPhase.Ended) {
                    Press(tapTarget);
                }
            }
            if (touch.phase == TouchPhase.Ended) Forget(id);
        }

        void Press(ButtonTarget target) {
            InputControl c = Control(target);
            if (c == null) return;
            c.SetPressed(true);
            pressed.Add(c);
        }

        void Forget(int id) {
            starts.Remove(id);
            swiped.Remove(id);
        }

        internal override void ReleaseAll() {
            BeginFrame();
            starts.Clear();
            swiped.Clear();
        }
    }

    /// <summary>On-screen button: holds its target pressed while a touch that began in its
    /// activeArea (screen pixels) lasts.</summary>
    public class TouchButtonControl : TouchControl {
        public ButtonTarget target = ButtonTarget.Action1;
        public Rect activeArea;

        readonly HashSet<int> fingers = new HashSet<int>();
        InputControl held;

        internal override int Priority => 1;

        internal override bool Claims(Vector2 position) {
            return activeArea.Contains(position);
        }

        internal override void HandleTouch(Touch touch) {
            if (touch.phase == TouchPhase.Began) fingers.Add(touch.fingerId);
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) fingers.Remove(touch.fingerId);
            if (fingers.Count > 0 && held == null) {
                held = Control(target);
                if (held != null) held.SetPressed(true);
            } else if (fingers.Count == 0 && held != null) {
                ReleaseAll();
            }
        }

        internal override void ReleaseAll() {
            fingers.Clear();
            if (held != null) held.SetPressed(false);
            held = null;
        }
    }
}
