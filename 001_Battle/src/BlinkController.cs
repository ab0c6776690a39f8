using System;
using UnityEngine;

/// <summary>
/// Eye blink of a unit face: while enabled, shows face texture BLINK_FACE for a moment every
/// INTERVAL seconds through the model's texture callback.
/// </summary>
public class BlinkController : MonoBehaviour
{
	const int OPEN_FACE = 0;
	const int BLINK_FACE = 3;
	const float INTERVAL = 3.0f;
	const float CLOSED_TIME = 0.15f;

	public bool isBlinkEnabled;
	public int unitId;
	Action<int> _setTextureId;
	float _time;

	public static BlinkController CreateObject(GameObject target, int unitId, Action<int> setTextureId)
	{
		BlinkController b = target.AddComponent<BlinkController>();
		b.unitId = unitId;
		b._setTextureId = setTextureId;
		b.isBlinkEnabled = true;
		return b;
	}

	void Update()
	{
		if (!isBlinkEnabled || _setTextureId == null) return;
		float prev = _time;
		_time += Time.deltaTime;
		if (prev < INTERVAL && _time >= INTERVAL) _setTextureId(BLINK_FACE);
		if (_time >= INTERVAL + CLOSED_TIME) { _setTextureId(OPEN_FACE); _time = 0f; }
	}
}
