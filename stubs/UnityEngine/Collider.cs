// Stand-in for UnityEngine's Collider, BoxCollider, Rigidbody and Collision (engine not available here): no physics
// simulation; a box collider answers Collider.Raycast with plain ray/box math in its object's space, a mesh collider (a Plane
// primitive's) with the ray crossing its flat 10 x 10 square.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
			if (this is MeshCollider) return ((MeshCollider)this).PlaneHit(ray, out hitInfo, maxDistance);
			// The ray in local space keeps its parameter: a local t is the world distance along the (unit) world ray.
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			if (!LocalHit(o, d, out float t, out Vector3 normal) || t > maxDistance) return false;
			hitInfo.point = ray.GetPoint(t);
			hitInfo.distance = t;
			hitInfo.normal = (transform.rotation * normal).normalized;
			hitInfo.collider = this;
			return true;
		}

		internal virtual bool LocalHit(Vector3 o, Vector3 d, out float t, out Vector3 normal) { t = 0f; normal = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// Slab test; a box of zero depth (as UI widgets use) is a flat rectangle that is still hit.
		internal override bool LocalHit(Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			normal = Vector3.zero; t = 0f;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = d[i] > 0f ? -1f : 1f; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0f) return false; // starts inside or behind: not hit, as in Unity
			t = tmin;
			return true;
		}
	}

	// The Plane primitive's mesh: local XZ square of side 10 through the object's origin (its world plane, so a flattened scale still works).
	public class MeshCollider : Collider
	{
		internal bool PlaneHit(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			Vector3 n = transform.rotation * Vector3.up;
			float dn = Vector3.Dot(ray.direction, n);
			if (System.Math.Abs(dn) < 1e-12f) return false;
			float t = Vector3.Dot(transform.position - ray.origin, n) / dn;
			if (t < 0f || t > maxDistance) return false;
			Vector3 p = ray.GetPoint(t), local = transform.InverseTransformPoint(p);
			if (System.Math.Abs(local.x) > 5f || System.Math.Abs(local.z) > 5f) return false;
			hitInfo.point = p; hitInfo.distance = t; hitInfo.normal = n; hitInfo.collider = this;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public class Collision { }
}
