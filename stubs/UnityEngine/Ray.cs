// Stand-in for UnityEngine's Ray and RaycastHit (engine not available here): a ray, and what a hit reports (filled by Collider.Raycast).
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 _direction;
		public Vector3 origin;
		public Vector3 direction { get => _direction; set => _direction = value.normalized; }

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + _direction * distance;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
	}
}
