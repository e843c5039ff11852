// Part of the stand-in of the Unity engine (not the real engine): immediate-mode GUI; nothing is drawn, buttons report the driver's clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
        Repaint = 7, Layout = 8, Ignore = 11, Used = 12,
        mouseDown = 0, mouseUp = 1
    }

    public sealed class Event
    {
        internal Event(EventType type, int button)
        {
            this.type = type;
            Vector3 m = Input.mousePosition;
            mousePosition = new Vector2(m.x, Screen.height - m.y);
            this.button = button;
            clickCount = type == EventType.MouseDown || type == EventType.MouseUp ? 1 : 0;
        }

        // Set by the engine during each OnGUI pass; null outside OnGUI.
        public static Event current { get; set; }

        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }   // GUI coordinates, y down
        public int button { get; set; }
        public int clickCount { get; set; }

        internal void Use() { type = EventType.Used; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextClipping { Overflow, Clip }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public class GUIContent
    {
        public GUIContent(string text) { this.text = text; }
        public string text { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
            normal = new GUIStyleState { textColor = Color.white };
            padding = new RectOffset();
        }

        public GUIStyle(GUIStyle other) : this()
        {
            if (other == null) return;
            alignment = other.alignment;
            clipping = other.clipping;
            font = other.font;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            wordWrap = other.wordWrap;
            normal.textColor = other.normal.textColor;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }

        public TextAnchor alignment { get; set; }
        public TextClipping clipping { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; private set; }
        public RectOffset padding { get; set; }

        // Plain estimate: 8 px per character, 16 px per line.
        const float CharWidth = 8f, LineHeight = 16f;

        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = Lines(content);
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            return new Vector2(longest * CharWidth + padding.horizontal, lines.Length * LineHeight + padding.vertical);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            int count = 0;
            int perLine = Math.Max(1, (int)((width - padding.horizontal) / CharWidth));
            foreach (string l in Lines(content))
                count += wordWrap ? Math.Max(1, (l.Length + perLine - 1) / perLine) : 1;
            return count * LineHeight + padding.vertical;
        }

        static string[] Lines(GUIContent content)
        {
            string text = content == null || content.text == null ? "" : content.text;
            return text.Replace("\r", "").Split('\n');
        }
    }

    public sealed class GUISkin : Object
    {
        public GUISkin()
        {
            textArea = new GUIStyle { wordWrap = true };
        }

        public Font font { get; set; }
        public GUIStyle textArea { get; set; }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static readonly Stack<Vector2> s_offsets = new Stack<Vector2>();
        static Vector2 s_offset;
        static GUISkin s_skin;

        public static Color color { get; set; }
        public static GUISkin skin
        {
            get { if (s_skin == null) s_skin = new GUISkin(); return s_skin; }
            set { s_skin = value; }
        }

        static GUI() { color = Color.white; }

        internal static void BeginCall()
        {
            s_offsets.Clear();
            s_offset = Vector2.zero;
        }

        static void Push(float x, float y)
        {
            s_offsets.Push(s_offset);
            s_offset = new Vector2(s_offset.x + x, s_offset.y + y);
        }

        static void Pop() { if (s_offsets.Count > 0) s_offset = s_offsets.Pop(); }

        // True during the MouseUp pass of a click that lies inside rect; the event is then used.
        static bool Hit(Rect r)
        {
            Event e = Event.current;
            // Only the release position counts here. Unity also needs the press to have begun on
            // the same control, which this stub does not track.
            if (e == null || e.type != EventType.MouseUp) return false;
            Rect abs = new Rect(r.x + s_offset.x, r.y + s_offset.y, r.width, r.height);
            if (!abs.Contains(e.mousePosition)) return false;
            e.Use();
            return true;
        }

        public static bool Button(Rect position, string text) { return Hit(position); }
        public static bool Button(Rect position, Texture image) { return Hit(position); }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }

        /// <summary>
        /// The text comes back unchanged, because typed keys never edit it here, unlike in Unity.
        /// </summary>
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Cut(text, maxLength); }
        public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Cut(text, maxLength); }

        static string Cut(string text, int maxLength)
        {
            return text != null && maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        /// <summary>
        /// The value never moves here. In Unity, dragging the thumb changes it.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }

        public static int Toolbar(Rect position, int selected, string[] texts)
        {
            if (texts == null || texts.Length == 0) return selected;
            Event e = Event.current;
            float x = e == null ? 0f : e.mousePosition.x - position.x - s_offset.x;
            if (!Hit(position)) return selected;
            return Mathf.Clamp((int)(x / (position.width / texts.Length)), 0, texts.Length - 1);
        }

        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }

        public static void BeginGroup(Rect position) { Push(position.x, position.y); }
        public static void EndGroup() { Pop(); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            // viewRect and the scrollbar flags are ignored, and scrollPosition comes back
            // unchanged. Unity lets the user scroll and returns the new position.
            Push(position.x - scrollPosition.x, position.y - scrollPosition.y);
            return scrollPosition;
        }
        public static void EndScrollView() { Pop(); }

        // The window function runs at once, with the window's origin as its offset.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Push(clientRect.x, clientRect.y);
            try
            {
                if (func != null) func(id);
            }
            finally
            {
                Pop();
            }
            return clientRect;
        }

        /// <summary>
        /// This does nothing, so windows cannot be dragged here. Window always returns clientRect
        /// unchanged, whereas Unity returns the moved rect.
        /// </summary>
        public static void DragWindow() { }
    }

    // Layout controls cannot be hit-tested here: buttons never report a click.
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }
}
