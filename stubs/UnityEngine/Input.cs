// Stand-in for UnityEngine (Unity's engine API): Input; the host sets keys and touches through the stand-in-only PressKey and SetTouches. Written for this project from its callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];

        // Stand-in-only: the key reads as pressed down during the next frame only.
        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }

        // Stand-in-only: the touches the next frame reads (a held finger is set again for each frame).
        public static void SetTouches(params Touch[] touches) { s_Touches = touches; }

        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_Touches = new Touch[0];
        }
    }
}
