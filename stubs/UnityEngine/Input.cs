// Stand-in for UnityEngine.Input (engine not available here): mouse, one touch and keys, set by Engine.SetMouse/SetTouch/PressKey and read per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 mouseTarget; internal static bool mouseTargetDown;
        internal static Vector2 touchTarget; internal static bool touchTargetDown;
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp, touchHeld;
        static Vector3 mousePos;
        static Touch[] _touches = new Touch[0];
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void BeginFrame()
        {
            mouseDown = mouseTargetDown && !mouseHeld;
            mouseUp = !mouseTargetDown && mouseHeld;
            mouseHeld = mouseTargetDown;
            mousePos = mouseTarget;

            if (touchTargetDown || touchHeld)
            {
                var prev = _touches.Length > 0 ? _touches[0].position : touchTarget;
                var ph = !touchHeld ? TouchPhase.Began : !touchTargetDown ? TouchPhase.Ended : prev != touchTarget ? TouchPhase.Moved : TouchPhase.Stationary;
                _touches = new[] { new Touch { fingerId = 0, position = touchTarget, deltaPosition = touchTarget - prev, deltaTime = Engine.unscaledDeltaTime, tapCount = 1, phase = ph } };
            }
            else _touches = new Touch[0];
            touchHeld = touchTargetDown;

            // A key queued in pendingKeys counts as down and held for that one frame only and as
            // up in the next; Unity keeps a key held until it is let go.
            up = held;
            down = new HashSet<KeyCode>(pendingKeys);
            held = down;
            pendingKeys.Clear();
        }
        internal static void Reset()
        {
            mouseTarget = mousePos = Vector3.zero; mouseTargetDown = mouseHeld = mouseDown = mouseUp = false;
            touchTargetDown = touchHeld = false; _touches = new Touch[0];
            pendingKeys.Clear(); held = new HashSet<KeyCode>(); down = new HashSet<KeyCode>(); up = new HashSet<KeyCode>();
        }

        public static Vector3 mousePosition { get { return mousePos; } }
        /// <summary>
        /// Only button 0 is ever reported pressed in this stub, while Unity also reports buttons 1
        /// and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static int touchCount { get { return _touches.Length; } }
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static Touch GetTouch(int index) { return _touches[index]; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key) && !held.Contains(key); }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }
}
