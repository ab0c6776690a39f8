// Stand-in for UnityEngine.Time (engine not available here): simulated time advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return Engine.realtime; } }
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
        public static float fixedDeltaTime { get { return Engine.fixedDeltaTime; } set { Engine.fixedDeltaTime = value; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }
}
