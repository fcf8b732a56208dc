// Stand-in for the Unity engine's immediate-mode GUI, with only what the game's scripts use. Not
// the engine: it records what the repaint pass draws, for the host to show, and lets the first
// button under a tap take it in the tap's mouse-up pass.
namespace UnityEngine
{
    public static class GUI
    {
        public struct Drawn
        {
            public string kind, text;
            public Rect rect;
            public bool image;
            public override string ToString() { return kind + " " + rect + " \"" + text.Replace("\n", "\\n") + "\"" + (image ? " [image]" : ""); }
        }

        internal static Vector2? tap;
        public static int depth;
        public static GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
        /// <summary>
        /// The style is ignored: nothing is measured or drawn, only recorded.
        /// </summary>
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw("label", position, content.text, content.image != null); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            Draw("button", position, content.text, content.image != null || (style != null && style.normal.background != null));
            // Unity's button also needs the press to have begun on it; here the mouse-up point
            // alone decides, and the first button under it takes the tap.
            if (Event.current.type != EventType.MouseUp || tap == null || !position.Contains(tap.Value)) return false;
            tap = null;
            return true;
        }

        public static void DrawTexture(Rect position, Texture image) { Draw("texture", position, string.Empty, image != null); }

        static void Draw(string kind, Rect rect, string text, bool image)
        {
            if (Event.current.type == EventType.Repaint) Engine.drawn.Add(new Drawn { kind = kind, rect = rect, text = text, image = image });
        }
    }

    public enum EventType { MouseDown, MouseUp, Repaint, Layout }

    // The event that the current OnGUI pass handles.
    public class Event
    {
        public static readonly Event current = new Event();
        public EventType type;
    }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle(), label = new GUIStyle();
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public bool stretchHeight;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            alignment = other.alignment;
            stretchHeight = other.stretchHeight;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            hover = new GUIStyleState { textColor = other.hover.textColor, background = other.hover.background };
        }
    }
}
