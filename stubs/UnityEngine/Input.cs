// Stands in for Unity's Input, Touch, Screen and SystemInfo (a desktop with a mouse), and the RuntimePlatform values: the state the host sets (Host.Input.cs), taken up frame by frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly bool[] buttonsNext = new bool[3];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Vector2 pointer;
        static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3];

        // Origin at the bottom left of the screen.
        public static Vector3 mousePosition { get { return pointer; } }
        // No touches on a desktop; the host moves no axis.
        public static Touch[] touches { get; } = new Touch[0];

        public static float GetAxis(string axisName) { return 0; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsBefore[button]; }

        // Start of a frame: the buttons the host set since the last frame take effect, and what the
        // GUI drew last frame is cleared.
        internal static void BeginFrame()
        {
            Array.Copy(buttons, buttonsBefore, buttons.Length);
            Array.Copy(buttonsNext, buttons, buttons.Length);
            GUI.BeginFrame();
            Host.Drawn.Clear();
            Host.Buttons.Clear();
        }
    }

    public enum TouchPhase { Began = 0, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; }
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    public enum KeyCode { RightShift = 303, LeftShift = 304 }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static bool lockCursor { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum DeviceType { Handheld = 1, Desktop = 3 }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
}
