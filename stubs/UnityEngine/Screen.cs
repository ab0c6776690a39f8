// Stand-in for UnityEngine.Screen (engine not available here): a fixed 1136x640 display.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// This is fixed here, where Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }
}
