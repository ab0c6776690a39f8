// Stand-in for small UnityEngine statics the game touches (engine not available here): Physics (no physics: nothing is hit), RenderSettings, TouchScreenKeyboard.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default(RaycastHit); return false; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class TouchScreenKeyboard
    {
        public static bool visible { get { return false; } }
    }
}
