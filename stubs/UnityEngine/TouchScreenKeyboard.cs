// Stand-in for UnityEngine.TouchScreenKeyboard and TouchScreenKeyboardType (Unity engine, not available here).
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default
    }

    public class TouchScreenKeyboard
    {
        static TouchScreenKeyboard last;

        TouchScreenKeyboard(string text)
        {
            this.text = text ?? string.Empty;
            active = true;
        }

        public string text { get; set; }
        public bool done { get; private set; }
        public bool active { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            last = new TouchScreenKeyboard(text);
            return last;
        }

        // Host side: the last keyboard opened, while it is not done.
        public static TouchScreenKeyboard current { get { return last != null && !last.done ? last : null; } }

        public void Type(string s) { text += s; }

        public void Enter()
        {
            done = true;
            active = false;
        }

        internal static void Reset() { last = null; }
    }
}
