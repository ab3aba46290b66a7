// Stand-in for InControl (input library): InputManager, InputDevice, InputControl. Not the library: the least the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl {
    /// <summary>Names of the device controls that the scripts and touch controls use.</summary>
    public enum InputControlType {
        DPadUp, DPadDown, DPadLeft, DPadRight, Action1, Action3, Action4,
        LeftBumper, RightBumper, LeftTrigger, RightTrigger, LeftStickUp, LeftStickDown
    }

    /// <summary>One button: held state plus WasPressed / WasReleased, each true for one frame.</summary>
    public class InputControl {
        bool held, pressEvent, releaseEvent;

        public bool WasPressed { get; private set; }
        public bool WasReleased { get; private set; }

        /// <summary>Stand-in member: press or release; shows in the next frame's flags.</summary>
        public void SetPressed(bool held) {
            if (held == this.held) return;
            this.held = held;
            if (held) pressEvent = true; else releaseEvent = true;
        }

        /// <summary>Turns the changes since the last frame into this frame's flags.</summary>
        internal void Commit() {
            WasPressed = pressEvent;
            WasReleased = releaseEvent;
            pressEvent = releaseEvent = false;
        }
    }

    /// <summary>A device with one control per InputControlType.</summary>
    public class InputDevice {
        readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

        public InputDevice() {
            foreach (InputControlType t in Enum.GetValues(typeof(InputControlType)))
                controls[t] = new InputControl();
        }

        public InputControl GetControl(InputControlType type) { return controls[type]; }

        public InputControl DPadUp => controls[InputControlType.DPadUp];
        public InputControl DPadDown => controls[InputControlType.DPadDown];
        public InputControl DPadLeft => controls[InputControlType.DPadLeft];
        public InputControl DPadRight => controls[InputControlType.DPadRight];
        public InputControl Action1 => controls[InputControlType.Action1];
        public InputControl Action3 => controls[InputControlType.Action3];
        public InputControl Action4 => controls[InputControlType.Action4];
        public InputControl LeftBumper => controls[InputControlType.LeftBumper];
        public InputControl RightBumper => controls[InputControlType.RightBumper];
        public InputControl LeftTrigger => controls[InputControlType.LeftTrigger];
        public InputControl RightTrigger => controls[InputControlType.RightTrigger];
        public InputControl LeftStickUp => controls[InputControlType.LeftStickUp];
        public InputControl LeftStickDown => controls[InputControlType.LeftStickDown];

        internal void Commit() {
            foreach (InputControl c in controls.Values) c.Commit();
        }
    }

    /// <summary>Owns the active device; each frame (Engine.EarlyUpdate) reads touches, runs the
    /// touch controls, then moves the controls' one-frame flags along.</summary>
    public static class InputManager {
        public static InputDevice ActiveDevice { get; private set; } = new InputDevice();

#pragma warning disable CA2255 // hooked when the stand-ins load, before any frame
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() {
            Engine.EarlyUpdate += Update;
            Engine.Resetting += Reset;
        }
#pragma warning restore CA2255

        static void Update() {
            TouchManager.ReadTouches();
            TouchControl.ProcessTouches(TouchManager.Touches);
            ActiveDevice.Commit();
        }

        static void Reset() {
            ActiveDevice = new InputDevice();
            TouchManager.Clear();
            TouchControl.Clear();
        }
    }
}
