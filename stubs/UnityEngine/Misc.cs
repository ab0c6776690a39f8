// Stand-in for small UnityEngine statics the game touches (engine not available here): Physics (a ray against the active colliders of the
// masked layers, nearest hit; no simulation), RenderSettings, TouchScreenKeyboard.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, distance) && (!hit || h.distance < hitInfo.distance)) { hitInfo = h; hit = true; }
            return hit;
        }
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
