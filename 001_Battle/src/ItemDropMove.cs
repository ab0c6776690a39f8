using UnityEngine;

/// <summary>A dropped item's icon rising from where the enemy fell, then gone after LIFE_TIME.</summary>
public class ItemDropMove : MonoBehaviour
{
	public const float LIFE_TIME = 1.0f;
	public const float RISE_SPEED = 0.5f;
	float _time;

	void Update()
	{
		_time += Time.deltaTime;
		transform.position += new Vector3(0, RISE_SPEED * Time.deltaTime, 0);
		if (_time >= LIFE_TIME) Destroy(gameObject);
	}
}
