// Stand-in for the Unity engine (not the game's code): keyboard and mouse input and the immediate
// mode GUI. There is no device: the host sets keys, mouse buttons and position, and clicks GUI
// buttons by their label; presses and releases last one frame, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        LeftShift,
        RightShift
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly bool[] mouseHeld = new bool[3];
        static readonly bool[] mouseDown = new bool[3];
        static readonly bool[] mouseUp = new bool[3];

        /// <summary>Screen position of the mouse, in pixels from the bottom left; set by the
        /// host.</summary>
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return mouseHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return mouseUp[button];
        }

        /// <summary>Host side: holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        /// <summary>Host side: presses or releases a mouse button (0 left, 1 right).</summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (held && !mouseHeld[button])
                mouseDown[button] = true;
            if (!held && mouseHeld[button])
                mouseUp[button] = true;
            mouseHeld[button] = held;
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
                mouseDown[i] = mouseUp[i] = false;
        }

        internal static void Reset()
        {
            keys.Clear();
            for (int i = 0; i < 3; i++)
                mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class GUILayout
    {
        static readonly List<string> clicks = new List<string>();

        /// <summary>What the last OnGUI pass drew, labels and buttons, in order.</summary>
        public static readonly List<string> Drawn = new List<string>();

        public static void Label(string text)
        {
            Drawn.Add(text);
        }

        /// <summary>True in the OnGUI pass after the host clicked the button with this
        /// label.</summary>
        public static bool Button(string text)
        {
            Drawn.Add(text);
            return clicks.Remove(text);
        }

        /// <summary>Host side: clicks the button with this label in the next OnGUI pass.</summary>
        public static void Click(string text)
        {
            clicks.Add(text);
        }

        internal static void BeginFrame()
        {
            Drawn.Clear();
        }

        internal static void EndFrame()
        {
            clicks.Clear();
        }

        internal static void Reset()
        {
            clicks.Clear();
            Drawn.Clear();
        }
    }
}
