using UnityEngine;

namespace Battle
{
	/// <summary>
	/// One bullet of a weapon: flies from the muzzle (or the shooter) to its target at
	/// BulletParam.bulletSpeed and reports the hit; a speed of 0 lands at once.
	/// </summary>
	public class Bullet : BattleBehaviour
	{
		public delegate void HitHandle(ObjectBase target);

		ObjectBase _target;
		Vector3 _impactPoint;
		HitHandle _hit;
		float _speed;

		public static Bullet CreateGameObject(int bulletLabel, Weapon weapon, ObjectBase target, HitHandle hit)
		{
			return Create(bulletLabel, weapon, target, target != null ? target.GetWorldPosition() : weapon.transform.position, hit);
		}

		/// <summary>Bullet at a point; the hit reports the living object on that cell (or null).</summary>
		public static Bullet CreateGameObject(int bulletLabel, Weapon weapon, Vector3 impactPoint, HitHandle hit)
		{
			Vector3 grid;
			ObjectBase target = null;
			if (GridInput.GridManager.Instance != null && GridInput.GridManager.Instance.GetWorldToGridMap(impactPoint, out grid) && ObjectList.Instance != null)
			{
				target = ObjectList.Instance.GetObjectFromPosition(grid);
			}
			return Create(bulletLabel, weapon, target, impactPoint, hit);
		}

		static Bullet Create(int bulletLabel, Weapon weapon, ObjectBase target, Vector3 impactPoint, HitHandle hit)
		{
			Bullet b = CreateGameObject<Bullet>("Bullet", null);
			Transform muzzle = weapon.initialized ? weapon.GetMuzzleTransform() : null;
			b.transform.position = (muzzle != null) ? muzzle.position : weapon.unitObj.transform.position;
			b._target = target;
			b._impactPoint = impactPoint;
			b._hit = hit;
			b._speed = (bulletLabel > 0 && bulletLabel < g_db.BulletParam.GetSize()) ? g_db.BulletParam.get_bulletSpeed(bulletLabel) : 0f;
			return b;
		}

		void Update()
		{
			Vector3 d = _impactPoint - transform.position;
			float step = _speed * Time.deltaTime;
			if (_speed > 0f && d.magnitude > step)
			{
				transform.position += d * (step / d.magnitude);
				return;
			}
			transform.position = _impactPoint;
			HitHandle hit = _hit;
			_hit = null;
			Destroy(gameObject);
			if (hit != null) hit(_target);
		}
	}
}
