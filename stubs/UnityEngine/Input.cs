// Stand-in for UnityEngine.Input and UnityEngine.KeyCode (Unity engine, not available here): the host feeds it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool held, down, up;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static LocationService locationService = new LocationService();

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static LocationService location { get { return locationService; } }

        // Host side: seen from the next frame on; a change of the button raises Down or Up for that one frame.
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mouse = position;
            if (pressed != held)
            {
                held = pressed;
                if (pressed)
                {
                    down = true;
                }
                else
                {
                    up = true;
                }
            }
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        // Called by the frame loop after each frame: the edges last one frame.
        internal static void EndFrame()
        {
            down = false;
            up = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            mouse = Vector3.zero;
            held = false;
            locationService = new LocationService();
            TouchScreenKeyboard.Reset();
        }
    }
}
