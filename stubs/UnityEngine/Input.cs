// Stand-in for UnityEngine.Input, the legacy input manager (Unity is not available here). The host
// sets keys, mouse position, buttons and wheel for each frame through Engine_Input; the axes
// "Horizontal" and "Vertical" follow the arrow and WASD keys, "Mouse ScrollWheel" the wheel.
// Written from Unity's documented behaviour for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly List<KeyCode> s_Release_Next = new List<KeyCode>();
        static readonly List<(KeyCode key, bool down)> s_Queued = new List<(KeyCode, bool)>();
        static float s_Wheel, s_Queued_Wheel;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>The characters typed this frame: letters (capitals with a shift key held),
        /// digits, spaces, and '\b' for backspace.</summary>
        public static string inputString
        {
            get
            {
                var typed = new System.Text.StringBuilder();
                bool shift = GetKey(KeyCode.LeftShift) || GetKey(KeyCode.RightShift);
                foreach (var key in s_Down)
                {
                    if (key >= KeyCode.A && key <= KeyCode.Z) typed.Append((char)((shift ? 'A' : 'a') + (key - KeyCode.A)));
                    else if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) typed.Append((char)('0' + (key - KeyCode.Alpha0)));
                    else if (key == KeyCode.Space) typed.Append(' ');
                    else if (key == KeyCode.Backspace) typed.Append('\b');
                }
                return typed.ToString();
            }
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Key_Axis(KeyCode.RightArrow, KeyCode.D) - Key_Axis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Key_Axis(KeyCode.UpArrow, KeyCode.W) - Key_Axis(KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel": return s_Wheel * 0.1f;
            }
            return 0f;
        }
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        static float Key_Axis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Release_Next.Clear(); s_Queued.Clear();
            s_Wheel = s_Queued_Wheel = 0f;
            mousePosition = Vector3.zero;
        }

        // Host side: what happens in the coming frame.
        internal static void Queue_Key(KeyCode key, bool down) { s_Queued.Add((key, down)); }
        internal static void Queue_Press(KeyCode key) { s_Queued.Add((key, true)); s_Release_Next.Add(key); }
        internal static void Queue_Wheel(float delta) { s_Queued_Wheel += delta; }

        internal static void Begin_Frame()
        {
            foreach (var (key, down) in s_Queued)
            {
                if (down && s_Held.Add(key)) s_Down.Add(key);
                if (!down && s_Held.Remove(key)) s_Up.Add(key);
            }
            s_Queued.Clear();
            s_Wheel = s_Queued_Wheel;
            s_Queued_Wheel = 0f;
        }

        internal static void End_Frame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (var key in s_Release_Next) s_Queued.Add((key, false));
            s_Release_Next.Clear();
        }
    }

    /// <summary>What the host (and a test) feeds the coming frame.</summary>
    public static class Engine_Input
    {
        /// <summary>Down in the coming frame, up the frame after.</summary>
        public static void Press(KeyCode key) { Input.Queue_Press(key); }
        public static void Hold(KeyCode key) { Input.Queue_Key(key, true); }
        public static void Release(KeyCode key) { Input.Queue_Key(key, false); }
        public static void Mouse_Button(int button, bool down) { Input.Queue_Key(KeyCode.Mouse0 + button, down); }
        public static void Mouse_Position(float x, float y) { Input.mousePosition = new Vector3(x, y, 0f); }
        public static void Wheel(float delta) { Input.Queue_Wheel(delta); }
    }
}
