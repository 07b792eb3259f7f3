// Stand-in for UnityEngine.Input, Touch and TouchPhase (Unity engine): no device; the host presses a button or taps for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        static HashSet<string> _nextButtons = new HashSet<string>(), _buttons = new HashSet<string>();
        static Touch[] _nextTouches = new Touch[0], _touches = new Touch[0];
        static Vector3 _mousePosition;

        /// <summary>
        /// Always 0 in this stub; Unity returns the named axis's current value.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        /// <summary>
        /// With no held state, GetButton here is true only on the frame of the press, like
        /// GetButtonDown; Unity keeps GetButton true while held.
        /// </summary>
        public static bool GetButton(string buttonName) { return _buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return _buttons.Contains(buttonName); }
        /// <summary>
        /// Always false here; Unity reports the key's state.
        /// </summary>
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }

        // A tap is the left mouse button too.
        public static bool GetMouseButton(int button) { return button == 0 && _touches.Length > 0; }
        public static bool GetMouseButtonDown(int button) { return GetMouseButton(button); }
        public static Vector3 mousePosition { get { return _mousePosition; } }

        public static int touchCount { get { return _touches.Length; } }
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        internal static void Press(string buttonName) { _nextButtons.Add(buttonName); }

        internal static void Tap(Vector2 position)
        {
            _nextTouches = new Touch[] { new Touch { fingerId = 0, position = position, phase = TouchPhase.Began } };
        }

        // What was pressed before a frame holds for that frame only.
        internal static void BeginFrame()
        {
            _buttons = _nextButtons;
            _nextButtons = new HashSet<string>();
            _touches = _nextTouches;
            _nextTouches = new Touch[0];
            if (_touches.Length > 0) _mousePosition = _touches[0].position;
        }

        internal static void EndFrame()
        {
            _buttons = new HashSet<string>();
            _touches = new Touch[0];
        }

        internal static void Clear()
        {
            BeginFrame();
            BeginFrame();
            _mousePosition = Vector3.zero;
        }
    }
}
