// Stand-in for UnityEngine.Application (engine not available here): folders from Engine, LoadLevel at frame end, log callback.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logHandler;

        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return Engine.StreamingAssetsPath; } }
        public static string dataPath { get { return Engine.DataPath; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static void RegisterLogCallback(LogCallback handler) { logHandler = handler; }
        /// <summary>
        /// This stub only logs the address, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
    }
}
