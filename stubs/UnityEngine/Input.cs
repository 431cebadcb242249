// Stand-in for part of the Unity engine: Input and KeyCode. The host holds and releases keys, buttons and
// mouse buttons and sets axes (EngineHost); Down/Up read true for the one frame after the change.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, F1 = 282
    }

    public static partial class Input
    {
        internal sealed class States<T>
        {
            public readonly HashSet<T> held = new HashSet<T>();
            HashSet<T> down = new HashSet<T>(), up = new HashSet<T>(), nextDown = new HashSet<T>(), nextUp = new HashSet<T>();

            public void Set(T k, bool hold)
            {
                if (hold ? held.Add(k) : held.Remove(k)) (hold ? nextDown : nextUp).Add(k);
            }

            public void NextFrame()
            {
                (down, nextDown) = (nextDown, down);
                (up, nextUp) = (nextUp, up);
                nextDown.Clear();
                nextUp.Clear();
            }

            public void ReleaseAll() { foreach (T k in held.ToArray()) Set(k, false); }
            public void Clear() { held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); }
            public bool Held(T k) => held.Contains(k);
            public bool Down(T k) => down.Contains(k);
            public bool Up(T k) => up.Contains(k);
        }

        internal static readonly States<KeyCode> keys = new States<KeyCode>();
        internal static readonly States<string> buttons = new States<string>();
        internal static readonly States<int> mouse = new States<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string[] joystickNames = new string[0];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => keys.Held(key);
        public static bool GetKeyDown(KeyCode key) => keys.Down(key);
        /// <summary>
        /// Any button name is accepted here, and one the host never held reads as not pressed,
        /// unlike Unity, which throws an ArgumentException for a name missing from the input
        /// settings.
        /// </summary>
        public static bool GetButton(string buttonName) => buttons.Held(buttonName);
        public static bool GetButtonDown(string buttonName) => buttons.Down(buttonName);
        public static bool GetButtonUp(string buttonName) => buttons.Up(buttonName);
        public static bool GetMouseButtonDown(int button) => mouse.Down(button);
        /// <summary>
        /// An axis the host never set reads 0 here, where Unity throws an ArgumentException for an
        /// axis not defined in the input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static string[] GetJoystickNames() => (string[])joystickNames.Clone();

        public static bool anyKey => keys.held.Count + buttons.held.Count + mouse.held.Count > 0;

        internal static void NextFrame()
        {
            keys.NextFrame();
            buttons.NextFrame();
            mouse.NextFrame();
        }

        internal static void Clear()
        {
            keys.Clear();
            buttons.Clear();
            mouse.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
            joystickNames = new string[0];
        }
    }
}
