// Stand-in for Unity's Input: keys come from EngineLoop.PressKey and are down for exactly one frame
// (GetKeyDown and GetKey true in that frame, GetKeyUp in the next). There is no mouse or touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<KeyCode> s_Pending = new List<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        internal static void Press(KeyCode key) { s_Pending.Add(key); }

        internal static void NewFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Down);
            s_Down.Clear();
            s_Down.UnionWith(s_Pending);
            s_Pending.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static bool anyKey { get { return s_Down.Count > 0; } }

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool multiTouchEnabled { get; set; }
        public static int touchCount { get { return 0; } }
    }
}
