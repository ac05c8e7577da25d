// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle) and the GUITexture/GUIText components: controls are laid out and recorded in Host.Drawn, nothing is drawn, and a button is clicked by a pointer release inside it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        // Top left of the window being drawn, in the matrix's coordinates.
        static Vector2 origin;
        // The windows drawn last frame and so far this frame (matrix and rect): Unity draws windows
        // above the other controls, so a press inside one reaches only the controls of a window.
        static List<(Matrix4x4 matrix, Rect rect)> windows = new List<(Matrix4x4, Rect)>(), windowsBefore = windows;
        static bool inWindow;

        // Maps GUI coordinates (y down from the top) to the screen's.
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        // Draws the window's contents at once, in coordinates relative to its top left.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Host.Drawn.Add(("Window " + id + " " + text).TrimEnd());
            Vector2 outer = origin;
            origin = outer + new Vector2(clientRect.x, clientRect.y);
            windows.Add((matrix, new Rect(origin.x, origin.y, clientRect.width, clientRect.height)));
            GUILayout.BeginArea(new Rect(0, 0, clientRect.width, clientRect.height));
            inWindow = true;
            func(id);
            inWindow = false;
            GUILayout.EndArea();
            origin = outer;
            return clientRect;
        }

        // Before each OnGUI call: Unity starts every OnGUI with an identity matrix and a fresh layout.
        internal static void BeginOnGUI()
        {
            matrix = Matrix4x4.identity;
            origin = Vector2.zero;
            GUILayout.Reset();
        }

        // At the start of a frame, what was drawn this frame becomes last frame's.
        internal static void BeginFrame()
        {
            windowsBefore = windows;
            windows = new List<(Matrix4x4, Rect)>();
        }

        // True when the pointer was released this frame inside rect (in the current window's
        // coordinates) and, for a control outside windows, not inside a window.
        internal static bool Clicked(Rect rect)
        {
            if (!Input.GetMouseButtonUp(0)) return false;
            Vector2 screen = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (!inWindow && windows.Concat(windowsBefore).Any(w => w.rect.Contains(w.matrix.InversePoint2D(screen)))) return false;
            return rect.Contains(matrix.InversePoint2D(screen) - origin);
        }

        // Records where the button is for the host: its centre as a pointer position (screen pixels,
        // origin bottom left); the first button of a caption counts.
        internal static void Record(string caption, Rect rect)
        {
            float x = origin.x + rect.x + rect.width / 2, y = origin.y + rect.y + rect.height / 2;
            Host.Buttons.TryAdd(caption, new Vector2(matrix.m00 * x + matrix.m01 * y + matrix.m03, Screen.height - (matrix.m10 * x + matrix.m11 * y + matrix.m13)));
        }
    }

    // Controls one line (30 px) high, as wide as their Width option or their group; groups stack
    // their contents top to bottom (vertical) or left to right (horizontal).
    public static class GUILayout
    {
        const float LineHeight = 30;

        sealed class Group
        {
            public float x, y, width, used, across;
            public bool horizontal;
        }

        static readonly Stack<Group> groups = new Stack<Group>();

        internal static void Reset()
        {
            groups.Clear();
            groups.Push(new Group { width = Screen.width });
        }

        // Takes the next width x height rect of the current group.
        static Rect Place(float width, float height)
        {
            Group g = groups.Peek();
            var rect = g.horizontal ? new Rect(g.x + g.used, g.y, width, height) : new Rect(g.x, g.y + g.used, width, height);
            g.used += g.horizontal ? width : height;
            g.across = Math.Max(g.across, g.horizontal ? height : width);
            return rect;
        }

        static float WidthOf(GUILayoutOption[] options) { return options.Length > 0 ? options[0].width : groups.Peek().width; }

        static void Begin(bool horizontal, GUILayoutOption[] options)
        {
            Rect at = Place(0, 0);
            groups.Push(new Group { x = at.x, y = at.y, width = WidthOf(options), horizontal = horizontal });
        }

        static void End()
        {
            Group g = groups.Pop();
            if (g.horizontal) Place(g.used, g.across); else Place(g.across, g.used);
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            Place(WidthOf(options), LineHeight);
            Host.Drawn.Add(text);
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Rect rect = Place(WidthOf(options), LineHeight);
            Host.Drawn.Add("[" + text + "]");
            GUI.Record(text, rect);
            return GUI.Clicked(rect);
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true, options); }
        public static void EndHorizontal() { End(); }
        public static void BeginVertical(params GUILayoutOption[] options) { Begin(false, options); }
        public static void EndVertical() { End(); }

        public static void BeginArea(Rect screenRect)
        {
            groups.Push(new Group { x = screenRect.x, y = screenRect.y, width = screenRect.width });
        }

        public static void EndArea() { groups.Pop(); }

        public static void Space(float pixels) { groups.Peek().used += pixels; }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
    }

    public sealed class GUILayoutOption
    {
        internal float width;
    }

    public sealed class GUIStyle
    {
        public static GUIStyle none { get; } = new GUIStyle();
    }

    public enum TextAnchor { LowerRight = 8 }

    public enum TextAlignment { Center = 1 }

    public sealed class GUITexture : Behaviour
    {
        public Rect pixelInset { get; set; }
        public Texture texture { get; set; }
        public Color color { get; set; }
    }

    public sealed class GUIText : Behaviour
    {
        public string text { get; set; }
        public int fontSize { get; set; }
        public TextAlignment alignment { get; set; }
        public Vector2 pixelOffset { get; set; }
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
    }

    public static partial class Host
    {
        // What OnGUI drew this frame, in order: labels as their text, buttons as "[caption]",
        // windows as "Window <id>".
        public static readonly List<string> Drawn = new List<string>();
        // Where each button drawn this frame is, by caption (see GUI.Record).
        public static readonly Dictionary<string, Vector2> Buttons = new Dictionary<string, Vector2>();
    }
}
