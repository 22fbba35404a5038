// Stand-in for Unity's standard assets (not the game's code): the cross-platform input that the
// on-screen buttons and sticks feed. A press or release lasts the frame it is read in.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButton(string name)
        {
            return held.Contains(name);
        }

        public static bool GetButtonDown(string name)
        {
            return down.Contains(name);
        }

        public static bool GetButtonUp(string name)
        {
            return up.Contains(name);
        }

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static void SetButtonDown(string name)
        {
            held.Add(name);
            down.Add(name);
        }

        public static void SetButtonUp(string name)
        {
            held.Remove(name);
            up.Add(name);
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            axes.Clear();
        }
    }
}
