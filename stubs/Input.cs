// Stand-in for the engine's input (Input, KeyCode, Touch): keys and axes are pressed and held by the
// host for the start and the tests; there are no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab, Return, Space, Escape, LeftArrow, RightArrow, JoystickButton0, JoystickButton1, JoystickButton5
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Touch[] touches => new Touch[0];

        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        internal static void ReleaseAll()
        {
            released.Clear();
            held.Clear();
            axes.Clear();
        }
    }
}
