// Stand-in for the InControl asset (Gallant Games): gamepad devices whose controls the host sets between
// frames; nothing is pressed by default.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public enum InputDeviceStyle { Unknown, Xbox360, XboxOne, PlayStation3, PlayStation4 }

    public partial class OneAxisInputControl
    {
        float value, before;
        int changedFrame = -1;

        public float Value => value;

        public bool IsPressed => value != 0f;

        // True during the frame after the host changed the control.
        public bool WasPressed => IsPressed && before == 0f && Time.frameCount == changedFrame + 1;

        public bool WasReleased => !IsPressed && before != 0f && Time.frameCount == changedFrame + 1;

        // Host side: sets the control's value for the next frames.
        public void SetValue(float v)
        {
            if (changedFrame != Time.frameCount) before = value;
            changedFrame = Time.frameCount;
            value = v;
        }

        public void SetPressed(bool pressed) => SetValue(pressed ? 1f : 0f);
    }

    public partial class InputControl : OneAxisInputControl { }

    public partial class TwoAxisInputControl
    {
        public float X { get; private set; }
        public float Y { get; private set; }
        public OneAxisInputControl Up { get; } = new OneAxisInputControl();
        public OneAxisInputControl Down { get; } = new OneAxisInputControl();
        public OneAxisInputControl Left { get; } = new OneAxisInputControl();
        public OneAxisInputControl Right { get; } = new OneAxisInputControl();

        // Host side: moves the stick; each direction reads the positive part of its axis.
        public void Set(Vector2 v)
        {
            X = v.x;
            Y = v.y;
            Up.SetValue(Mathf.Max(0f, v.y));
            Down.SetValue(Mathf.Max(0f, -v.y));
            Left.SetValue(Mathf.Max(0f, -v.x));
            Right.SetValue(Mathf.Max(0f, v.x));
        }

        public static implicit operator Vector2(TwoAxisInputControl instance) => new Vector2(instance.X, instance.Y);
    }

    public partial class InputDevice
    {
        public InputDevice(string name, InputDeviceStyle style = InputDeviceStyle.Unknown)
        {
            Name = name;
            DeviceStyle = style;
        }

        public string Name { get; }
        public InputDeviceStyle DeviceStyle { get; }

        public InputControl Action1 { get; } = new InputControl();
        public InputControl Action4 { get; } = new InputControl();
        public InputControl Command { get; } = new InputControl();
        public InputControl DPadUp { get; } = new InputControl();
        public InputControl DPadDown { get; } = new InputControl();
        public InputControl DPadLeft { get; } = new InputControl();
        public InputControl DPadRight { get; } = new InputControl();
        public InputControl LeftBumper { get; } = new InputControl();
        public InputControl LeftTrigger { get; } = new InputControl();
        public InputControl RightTrigger { get; } = new InputControl();
        public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
        public TwoAxisInputControl RightStick { get; } = new TwoAxisInputControl();

        public bool AnyButtonIsPressed =>
            Action1.IsPressed || Action4.IsPressed || Command.IsPressed || DPadUp.IsPressed || DPadDown.IsPressed ||
            DPadLeft.IsPressed || DPadRight.IsPressed || LeftBumper.IsPressed || LeftTrigger.IsPressed || RightTrigger.IsPressed;

        // The last intensities asked for, for the host to read.
        public float LeftVibration { get; private set; }
        public float RightVibration { get; private set; }

        public void Vibrate(float leftIntensity, float rightIntensity)
        {
            LeftVibration = leftIntensity;
            RightVibration = rightIntensity;
        }
    }

    public static partial class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();
        static readonly InputDevice none = new InputDevice("None");

        public static ReadOnlyCollection<InputDevice> Devices => devices.AsReadOnly();

        // The last attached device, or a device named "None" with nothing pressed.
        public static InputDevice ActiveDevice => devices.Count > 0 ? devices[devices.Count - 1] : none;

        // Host side: plugs in or pulls out a gamepad.
        public static void AttachDevice(InputDevice device) => devices.Add(device);

        public static void DetachDevice(InputDevice device) => devices.Remove(device);
    }

    // Singleton base: Instance is the one component of that type in the scene.
    public partial class SingletonMonoBehavior<TComponent> : MonoBehaviour where TComponent : MonoBehaviour
    {
        static TComponent instance;

        public static TComponent Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<TComponent>();
                return instance;
            }
        }
    }
}
