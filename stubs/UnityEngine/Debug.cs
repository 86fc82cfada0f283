// Stand-in for UnityEngine.Debug and UnityEngine.Screen (Unity engine, not available here).
namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Host.Log?.Invoke(Text(message)); }
        public static void LogWarning(object message) { Host.Log?.Invoke("Warning: " + Text(message)); }
        public static void LogError(object message) { Host.Log?.Invoke("Error: " + Text(message)); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed 1280x800 here; Unity gives the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 800; } }
    }
}
