// Stand-in for the InControl input library: one keyboard/pad device whose state the start or a test sets, updated once a frame.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace InControl
{
    public class InputDevice
    {
        readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();
        readonly HashSet<InputControlType> held = new HashSet<InputControlType>();
        readonly HashSet<InputControlType> tapped = new HashSet<InputControlType>();

        public InputDevice()
        {
            foreach (InputControlType type in Enum.GetValues(typeof(InputControlType))) controls[type] = new InputControl();
        }

        public InputControl AnyButton { get; } = new InputControl();
        public bool IsAttached { get; internal set; } = true;
        public float LastVibration { get; private set; }

        public InputControl GetControl(InputControlType controlType) { return controls[controlType]; }

        public void SetControl(InputControlType type, bool pressed)
        {
            if (pressed) held.Add(type); else held.Remove(type);
        }

        public void TapControl(InputControlType type) { tapped.Add(type); }

        /// <summary>
        /// Vibrate only records the intensity in LastVibration; no hardware rumbles in this stub.
        /// </summary>
        public void Vibrate(float intensity) { LastVibration = intensity; }

        public void StopVibration() { LastVibration = 0f; }

        internal void Update()
        {
            bool any = false;
            foreach (KeyValuePair<InputControlType, InputControl> pair in controls)
            {
                pair.Value.last = pair.Value.now;
                pair.Value.now = held.Contains(pair.Key) || tapped.Contains(pair.Key);
                any |= pair.Value.now;
            }
            AnyButton.last = AnyButton.now;
            AnyButton.now = any;
            tapped.Clear();
        }

        internal void Clear()
        {
            held.Clear();
            tapped.Clear();
            foreach (InputControl control in controls.Values) control.now = control.last = false;
            AnyButton.now = AnyButton.last = false;
            LastVibration = 0f;
            IsAttached = true;
        }
    }

    public class XboxOneInputDevice : InputDevice
    {
        /// <summary>
        /// ControllerId is never assigned, so it is always 0 in this stub.
        /// </summary>
        public ulong ControllerId { get; }
    }

    public static class InputManager
    {
        static readonly InputDevice device = new InputDevice();
        static readonly Key[] keys = (Key[])Enum.GetValues(typeof(Key));
        static bool[] keysNow = new bool[keys.Length], keysLast = new bool[keys.Length];

        /// <summary>
        /// Devices always holds this single device, even after DetachDevice, whereas InControl
        /// removes a detached device from the list.
        /// </summary>
        public static readonly ReadOnlyCollection<InputDevice> Devices = new ReadOnlyCollection<InputDevice>(new[] { device });

        [ModuleInitializer]
        internal static void Hook()
        {
            UnityHost.BeforeFrame += Update;
            UnityHost.OnReset += Clear;
        }

        public static InputDevice ActiveDevice { get { return device; } }

        /// The pad unplugged or plugged back (the start's `unplug`/`plug`, or a test): its IsAttached answers so.
        public static void DetachDevice(InputDevice inputDevice) { inputDevice.IsAttached = false; }

        public static void AttachDevice(InputDevice inputDevice) { inputDevice.IsAttached = true; }

        internal static bool KeyHeld(Key key, bool lastFrame) { return (lastFrame ? keysLast : keysNow)[(int)key]; }

        static void Update()
        {
            bool[] swap = keysLast;
            keysLast = keysNow;
            keysNow = swap;
            for (int i = 0; i < keys.Length; i++) keysNow[(int)keys[i]] = UnityHost.IsKeyHeld(keys[i].ToString());
            device.Update();
        }

        static void Clear()
        {
            Array.Clear(keysNow, 0, keysNow.Length);
            Array.Clear(keysLast, 0, keysLast.Length);
            device.Clear();
            TouchManager.ControlsEnabled = false;
        }
    }
}
