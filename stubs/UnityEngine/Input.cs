// Stand-in for the Unity engine: keyboard and touch input, set by the host before a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape, LeftArrow, RightArrow, UpArrow, DownArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        // Host: the key goes down for the next frame.
        public static void PressKey(KeyCode key) => down.Add(key);
    }
}
