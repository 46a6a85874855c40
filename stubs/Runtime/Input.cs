// Stand-in for the Unity engine, written for this project: Input state (keys, mouse, axes, touches) as the host sets
// it for a frame (see HostInput.cs), KeyCode, Touch and TouchPhase.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        // held: until released; frame: held for this frame only; down: pressed this frame.
        internal static readonly bool[] held = new bool[7], frame = new bool[7], down = new bool[7];
        internal static float axisX, axisY;
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static Vector3 mouse = new Vector3(640, 360, 0);

        /// <summary>
        /// Settable but ignored in this stub: every queued touch is reported, unlike Unity, where
        /// false reports only one touch.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => mouse;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => Button(button, held) || Button(button, frame);
        public static bool GetMouseButtonDown(int button) => Button(button, down);
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return axisX;
                case "Mouse Y": return axisY;
                default: throw new System.ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }

        static bool Button(int b, bool[] state)
        {
            if (b < 0 || b >= state.Length) throw new System.ArgumentException("Invalid mouse button index.");
            return state[b];
        }

        // End of a frame: one-frame state goes; held buttons and the pointer position stay.
        internal static void ClearFrame()
        {
            keysDown.Clear(); touchList.Clear();
            System.Array.Clear(frame); System.Array.Clear(down);
            axisX = axisY = 0;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Only a subset of Unity's key codes, with the same numeric values as Unity's.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}
