using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A missile's smoke trail in the draw effect: while the missiles fly (their root active), a copy of the
/// smoke prefab is left at the missile's smoke point every interval; each puff goes after PUFF_LIFE.
/// </summary>
public class SmokeCreator : MonoBehaviour
{
	const float PUFF_LIFE = 1f;
	GameObject _missileRoot;
	GameObject _smokePoint;
	GameObject _smokePrefab;
	float _interval;
	float _next;
	readonly List<GameObject> _puffs = new List<GameObject>();

	public void Initialize(GameObject missileRoot, GameObject smokePoint, GameObject smokePrefab, float interval)
	{
		_missileRoot = missileRoot;
		_smokePoint = smokePoint;
		_smokePrefab = smokePrefab;
		_interval = interval;
	}

	public void Reset()
	{
		foreach (GameObject puff in _puffs) if (puff != null) Destroy(puff);
		_puffs.Clear();
		_next = 0f;
	}

	void Update()
	{
		if (_smokePrefab == null || _smokePoint == null || !_missileRoot.activeInHierarchy || Time.time < _next) return;
		_next = Time.time + _interval;
		GameObject puff = Instantiate(_smokePrefab) as GameObject;
		puff.transform.parent = _missileRoot.transform;
		puff.transform.position = _smokePoint.transform.position;
		puff.SetActive(true);
		_puffs.Add(puff);
		Destroy(puff, PUFF_LIFE);
	}
}
