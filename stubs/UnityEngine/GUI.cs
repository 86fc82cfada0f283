// Stand-in for UnityEngine.GUI, GUIStyle, GUIStyleState and TextAnchor (Unity engine, not available here).
// Only the debug labels use them, and those stay dark (Debug.isDebugBuild is false): drawing does nothing.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperCenter = 1
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            normal.textColor = other.normal.textColor;
            fontSize = other.fontSize;
            alignment = other.alignment;
        }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }

        public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}
