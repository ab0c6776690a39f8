// Stand-in for UnityEngine.Debug (engine not available here): logs go to Engine.LogWriter (stderr) and to the Application log callback.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        [ThreadStatic] static bool inCallback;
        /// <summary>
        /// Always true here. Unity gives false in a player that is not a development build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }
        public static void ClearDeveloperConsole() { }
        public static void Break() { }
        public static void DebugBreak() { }
        /// <summary>
        /// The Draw and Break calls do nothing here, where Unity draws lines in the Scene view and
        /// Break pauses the Editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored, where Unity uses it to highlight that object in the
        /// Editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        static void Write(LogType type, object message, string stack = "")
        {
            string text = message == null ? "Null" : message.ToString();
            var w = Engine.LogWriter;
            if (w != null) lock (w) w.WriteLine("[" + type + "] " + text + (type == LogType.Exception ? "\n" + stack : ""));
            var h = Application.logHandler;
            if (h == null || inCallback) return;
            inCallback = true;
            try { h(text, stack ?? "", type); } finally { inCallback = false; }
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }
}
