// Stand-in for the Unity engine's UnityEngine.Input: nothing is pressed unless the host says so (the host_ members).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // ---- the host's part ----
        public static readonly List<Touch> host_touches = new List<Touch>();
        public static readonly Dictionary<string, float> host_axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> host_keys = new HashSet<KeyCode>();
        public static Vector3 host_mouse_position;
        public static Vector3 host_acceleration;
        static readonly bool[] buttons = new bool[3];
        static readonly int[] down_frame = { -1, -1, -1 }, up_frame = { -1, -1, -1 };

        // Pressing or releasing counts as happening in the next frame the host runs.
        public static void host_set_mouse_button(int button, bool held)
        {
            if (buttons[button] == held) return;
            buttons[button] = held;
            (held ? down_frame : up_frame)[button] = Time.frameCount + 1;
        }

        // ---- the engine's API ----
        public static int touchCount => host_touches.Count;
        public static Touch[] touches => host_touches.ToArray();
        public static Touch GetTouch(int index) => host_touches[index];
        public static Vector3 mousePosition => host_mouse_position;
        public static Vector3 acceleration => host_acceleration;

        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttons[button] && down_frame[button] == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => !buttons[button] && up_frame[button] == Time.frameCount;
        public static bool GetKey(KeyCode key) => host_keys.Contains(key);
        public static float GetAxis(string axisName) => host_axes.TryGetValue(axisName, out var v) ? v : 0f;
    }
}
