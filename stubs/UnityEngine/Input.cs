// Stand-in for Unity's Input: mouse and keys set by the host each frame; no touches (a desktop platform).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] held = new bool[3], pendingDown = new bool[3], pendingUp = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => 0;
        public static bool touchSupported => false;
        public static bool mousePresent => true;
        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// This stub always returns a default Touch, since touchCount is fixed at 0, unlike Unity,
        /// which throws for an index not below touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => default;
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool anyKey => keysHeld.Count > 0 || held[0] || held[1] || held[2];
        public static bool anyKeyDown => keysDown.Count > 0 || down[0] || down[1] || down[2];

        // Host side.
        public static void SetMousePosition(Vector3 p) => mousePosition = p;
        public static void SetMouseButton(int button, bool isDown)
        {
            if (button < 0 || button > 2 || held[button] == isDown) return;
            held[button] = isDown;
            if (isDown) pendingDown[button] = true; else pendingUp[button] = true;
        }
        /// <summary>
        /// A key counts as held only in a frame whose BeginFrame follows a PressKey for it, and
        /// every such frame also reports it as down. So a key pressed on frame 1 only is down and
        /// held on frame 1 and up on frame 2, while a key pressed every frame is down every frame.
        /// Unity, by contrast, reports GetKeyDown only on the first frame of a hold.
        /// </summary>
        public static void PressKey(KeyCode k) => pendingKeys.Add(k);

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { down[i] = pendingDown[i]; up[i] = pendingUp[i]; pendingDown[i] = pendingUp[i] = false; }
            keysUp.Clear(); keysUp.UnionWith(keysHeld);
            keysDown.Clear(); keysDown.UnionWith(pendingKeys);
            keysHeld.Clear(); keysHeld.UnionWith(pendingKeys);
            keysUp.ExceptWith(keysHeld);
            pendingKeys.Clear();
        }
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear();
        }
        internal static void ResetAll()
        {
            for (int i = 0; i < 3; i++) held[i] = pendingDown[i] = pendingUp[i] = down[i] = up[i] = false;
            pendingKeys.Clear(); keysDown.Clear(); keysHeld.Clear(); keysUp.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Menu = 319
    }
}
