// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase (engine): the keys, touches and mouse that the host
// (or a test) sets through EngineLoop for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        internal static Touch[] nextTouches = new Touch[0];
        internal static bool nextMouse;
        internal static Vector3 nextMousePosition;
        private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Touch[] touches = new Touch[0];
        private static bool mouse, mouseBefore;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        // Only the left button (0) is there.
        public static bool GetMouseButton(int button) => button == 0 && mouse;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouse && !mouseBefore;

        public static bool GetMouseButtonUp(int button) => button == 0 && !mouse && mouseBefore;

        public static Vector3 mousePosition { get; private set; }

        internal static void NextFrame()
        {
            keysDown = nextKeys;
            nextKeys = new HashSet<KeyCode>();
            touches = nextTouches;
            nextTouches = new Touch[0];
            mouseBefore = mouse;
            mouse = nextMouse;
            mousePosition = nextMousePosition;
        }

        internal static void Clear()
        {
            nextKeys.Clear();
            nextTouches = new Touch[0];
            nextMouse = false;
            nextMousePosition = Vector3.zero;
            NextFrame();
            mouseBefore = false;
        }
    }

    /// <summary>
    /// Carries only position and phase; Unity's Touch also has fingerId, deltaPosition, tapCount
    /// and more.
    /// </summary>
    public struct Touch
    {
        // In screen pixels.
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    /// <summary>
    /// Only these keys exist here; Unity's KeyCode has many more, with the same values for these
    /// ones.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
    }
}
