// Stand-in for UnityEngine.Input: no touch screen, mouse or keyboard. The host may press a key
// with Input.SimulateKeyPress, which holds for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static int pressedFrame = -1;

        /// <summary>Host hook: the key goes down for the next frame (GetKeyDown and GetKey answer true), with the keys still held.</summary>
        public static void SimulateKeyPress(KeyCode key, params KeyCode[] alsoHeld)
        {
            if (pressedFrame != Time.frameCount + 1) { pressed.Clear(); held.Clear(); }
            pressedFrame = Time.frameCount + 1;
            pressed.Add(key);
            held.Add(key);
            foreach (var k in alsoHeld) held.Add(k);
        }
        static bool Current { get { return pressedFrame == Time.frameCount; } }

        public static bool GetKey(KeyCode key) { return Current && held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Current && pressed.Contains(key); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum TouchPhase { Began, Moved, Ended }

    public enum KeyCode
    {
        None = 0, Escape = 27,
        Comma = 44,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        RightBracket = 93,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightShift = 303, LeftShift = 304
    }
}
