// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin): controls are recorded so the host can list and use them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUIRecorder
    {
        public class Control { public int Index; public string Kind; public string Label; public string Value; }

        static List<Control> last = new List<Control>();
        static List<Control> building = new List<Control>();
        static readonly HashSet<int> presses = new HashSet<int>();
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();

        public static List<Control> Controls => last;
        public static void Press(int index) => presses.Add(index);
        public static void Type(int index, string text) => typed[index] = text ?? "";

        internal static void BeginPass() => building = new List<Control>();
        internal static void EndPass() { last = building; presses.Clear(); typed.Clear(); }
        internal static void ResetAll() { last = new List<Control>(); building = new List<Control>(); presses.Clear(); typed.Clear(); }

        static Control Record(string kind, string label, string value)
        {
            var c = new Control { Index = building.Count, Kind = kind, Label = label ?? "", Value = value ?? "" };
            building.Add(c);
            return c;
        }
        internal static void Label(string text) => Record("Label", text, "");
        internal static void Box(string text) => Record("Box", text, "");
        internal static bool Button(string text)
        {
            var c = Record("Button", text, "");
            return presses.Remove(c.Index);
        }
        internal static bool Toggle(bool value, string text)
        {
            var c = Record("Toggle", text, "");
            if (presses.Remove(c.Index)) value = !value;
            c.Value = value ? "on" : "off";
            return value;
        }
        internal static string TextField(string kind, string text)
        {
            var c = Record(kind, "", text);
            if (typed.TryGetValue(c.Index, out var t)) { typed.Remove(c.Index); text = t; c.Value = t; }
            return text;
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only font size, alignment, font style, word wrap and the normal state, leaving
        /// hover, active and richText at their defaults, unlike Unity's copy constructor, which
        /// copies every setting.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            fontSize = other.fontSize; alignment = other.alignment; fontStyle = other.fontStyle; wordWrap = other.wordWrap;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public static GUIStyle none => new GUIStyle();
    }

    public class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind; internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        /// <summary>
        /// Setting this to false does not stop recorded controls from reacting to presses or
        /// typing, unlike Unity, where disabled controls ignore input.
        /// </summary>
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        /// <summary>
        /// The position and style are ignored and a control is recorded only by kind, label and
        /// value, whereas Unity draws it in the given rectangle.
        /// </summary>
        public static void Label(Rect position, string text) => GUIRecorder.Label(text);
        public static void Label(Rect position, string text, GUIStyle style) => GUIRecorder.Label(text);
        public static void Box(Rect position, string text) => GUIRecorder.Box(text);
        public static bool Button(Rect position, string text) => GUIRecorder.Button(text);
        public static bool Button(Rect position, string text, GUIStyle style) => GUIRecorder.Button(text);
        public static bool Toggle(Rect position, bool value, string text) => GUIRecorder.Toggle(value, text);
        public static string TextField(Rect position, string text) => GUIRecorder.TextField("TextField", text);
        public static string TextArea(Rect position, string text) => GUIRecorder.TextField("TextArea", text);
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption MinWidth(float w) => new GUILayoutOption("MinWidth", w);
        public static GUILayoutOption MaxWidth(float w) => new GUILayoutOption("MaxWidth", w);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand ? 1 : 0);

        public static void Label(string text, params GUILayoutOption[] options) => GUIRecorder.Label(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUIRecorder.Label(text);
        public static void Box(string text, params GUILayoutOption[] options) => GUIRecorder.Box(text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUIRecorder.Button(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUIRecorder.Button(text);
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUIRecorder.Toggle(value, text);
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => GUIRecorder.Toggle(value, text);
        public static string TextField(string text, params GUILayoutOption[] options) => GUIRecorder.TextField("TextField", text);
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => GUIRecorder.TextField("TextField", text);
        public static string TextArea(string text, params GUILayoutOption[] options) => GUIRecorder.TextField("TextArea", text);

        /// <summary>
        /// Layout groups do nothing here, so nothing is arranged and an End without a matching
        /// Begin passes silently, unlike Unity, which reports mismatched layout groups.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        /// <summary>
        /// Returns the position it was given, so the scroll offset never changes, whereas Unity
        /// returns the position after the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
    }
}
