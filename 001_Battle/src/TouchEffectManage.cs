using UnityEngine;

/// <summary>
/// Lifetime of one tap effect: the effect object is destroyed when its time has passed, so every
/// tap makes a fresh effect.
/// </summary>
public class TouchEffectManage : MonoBehaviour
{
	private float _lifeTime;

	public static TouchEffectManage CreateComponent(GameObject effect, float lifeTime)
	{
		TouchEffectManage manage = effect.AddComponent<TouchEffectManage>();
		manage._lifeTime = lifeTime;
		return manage;
	}

	void Update()
	{
		_lifeTime -= Time.deltaTime;
		if (_lifeTime <= 0f) Destroy(gameObject);
	}
}
