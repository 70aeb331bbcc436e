// Stands in for UnityEngine.Input: no touch or key unless the Player or a test presses one (PressMouse/ReleaseMouse/PressKey).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        static Vector3 mousePos;
        static bool held;
        static int pressFrame = -1, releaseFrame = -1;
        static Vector3 lastTouchPos;
        static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> keyUpFrame = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

        // A press made between frames counts for the next frame; one made inside a frame, for that frame.
        static int EventFrame { get { return Engine.phase == Engine.Phase.Idle ? Engine.frameCount + 1 : Engine.frameCount; } }

        /// <summary>Puts the finger (mouse button 0) down at a screen position.</summary>
        public static void PressMouse(Vector3 position)
        {
            mousePos = position;
            lastTouchPos = position;
            held = true;
            pressFrame = EventFrame;
        }

        /// <summary>Moves the finger (or the mouse) to a screen position.</summary>
        public static void MoveMouse(Vector3 position) { mousePos = position; }

        /// <summary>Lifts the finger (mouse button 0). Lifted in the frame it went down, it comes up the frame after (a tap: Began, then Ended).</summary>
        public static void ReleaseMouse()
        {
            held = false;
            releaseFrame = Math.Max(EventFrame, pressFrame + 1);
        }

        public static void PressKey(KeyCode key) { keysHeld.Add(key); keyDownFrame[key] = EventFrame; }
        public static void ReleaseKey(KeyCode key) { keysHeld.Remove(key); keyUpFrame[key] = EventFrame; }

        internal static void ResetState()
        {
            held = false;
            pressFrame = releaseFrame = -1;
            mousePos = Vector3.zero;
            keysHeld.Clear();
            keyDownFrame.Clear();
            keyUpFrame.Clear();
        }

        public static Vector3 mousePosition { get { return mousePos; } }
        /// <summary>
        /// Always false here, unlike Unity, where it reports whether a mouse is attached.
        /// </summary>
        public static bool mousePresent { get { return false; } }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static bool anyKey { get { return held || keysHeld.Count > 0; } }
        public static bool anyKeyDown { get { return pressFrame == Engine.frameCount || keyDownFrame.ContainsValue(Engine.frameCount); } }
        /// <summary>
        /// Always empty here, unlike Unity, where it holds the characters typed this frame.
        /// </summary>
        public static string inputString { get { return ""; } }

        /// <summary>
        /// Only button 0 is ever held or pressed here; Unity also tracks buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && (held || (pressFrame <= Engine.frameCount && releaseFrame > Engine.frameCount)); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressFrame == Engine.frameCount; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && releaseFrame == Engine.frameCount; }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { int f; return keyDownFrame.TryGetValue(key, out f) && f == Engine.frameCount; }
        public static bool GetKeyUp(KeyCode key) { int f; return keyUpFrame.TryGetValue(key, out f) && f == Engine.frameCount; }
        /// <summary>
        /// Axes and virtual buttons always read 0 and false here, whatever key is held, unlike
        /// Unity, which reads them from its input manager.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        public static int touchCount { get { return touches.Length; } }

        public static Touch[] touches
        {
            get
            {
                int f = Engine.frameCount;
                TouchPhase phase;
                if (pressFrame == f) phase = TouchPhase.Began;
                else if (releaseFrame == f) phase = TouchPhase.Ended;
                else if (held || (pressFrame < f && releaseFrame > f)) phase = mousePos == lastTouchPos ? TouchPhase.Stationary : TouchPhase.Moved;
                else return new Touch[0];
                // There is only ever one touch here, with tapCount always 1, whereas Unity counts
                // quick repeated taps.
                var t = new Touch { fingerId = 0, position = mousePos, deltaPosition = mousePos - lastTouchPos, phase = phase, tapCount = 1 };
                return new[] { t };
            }
        }

        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
