// Stand-in for UnityEngine's Input, Touch and KeyCode (Unity engine, not available here): pointer and keys fed by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static Vector3 s_Pos, s_NextPos;
        static bool s_Held, s_NextHeld, s_Down, s_Up, s_NextDown, s_NextUp;
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_NextKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => s_Pos;
        public static bool GetMouseButton(int button) => button == 0 && s_Held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
        // The pointer is the player's finger: one touch while it is held and in the frame it is released.
        public static int touchCount => s_Held || s_Up ? 1 : 0;
        public static Touch[] touches => touchCount == 1 ? new[] { new Touch { position = s_Pos } } : new Touch[0];
        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);

        // Stand-in extra: pointer position (screen pixels, origin bottom-left) and button 0 state for the next frames.
        // A press and release between two frames still gives both edges in the next frame.
        public static void SetMouse(Vector3 position, bool held)
        {
            s_NextPos = position;
            if (held && !s_NextHeld) s_NextDown = true;
            if (!held && s_NextHeld) s_NextUp = true;
            s_NextHeld = held;
        }

        // Stand-in extra: GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) => s_NextKeys.Add(key);

        internal static void BeginFrame()
        {
            s_Pos = s_NextPos; s_Held = s_NextHeld;
            s_Down = s_NextDown; s_Up = s_NextUp;
            s_NextDown = s_NextUp = false;
            s_Keys.Clear(); s_Keys.UnionWith(s_NextKeys); s_NextKeys.Clear();
        }

        internal static void Reset()
        {
            s_Pos = s_NextPos = default;
            s_Held = s_NextHeld = s_Down = s_Up = s_NextDown = s_NextUp = false;
            s_Keys.Clear(); s_NextKeys.Clear();
        }
    }
}
