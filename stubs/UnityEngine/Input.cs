// Stand-in for Unity's Input: plain state that the host sets before a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        F11,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseButtonHeld;
        public static bool mouseButtonPressed;
        public static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();

        /// <summary>
        /// Only button 0 ever reports here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonPressed;

        public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;

        public static bool GetKeyDown(KeyCode key) => keysPressed.Contains(key);

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];
    }
}
