using UnityEngine;

/// <summary>
/// The rarity stars of the new-unit effect: children "Star_1".."Star_N"; while playing, one more of the
/// unit's base-rarity stars lights each STAR_INTERVAL (IsFinished when all are lit). IsRarityShow lights
/// them at once; "Acquire" (the new-unit mark) shows while IsAcquireShow.
/// </summary>
public class GimmickRarityStar : MonoBehaviour
{
	const float STAR_INTERVAL = 0.1f;
	GameObject[] _stars = new GameObject[0];
	GameObject _acquireMark;
	int _rarity;
	int _lit;
	int _playingIndex = -1;
	float _next;
	bool _rarityShow;

	public bool IsAcquireShow;

	public bool IsRarityShow
	{
		get { return _rarityShow; }
		set { _rarityShow = value; if (value) Light(_rarity); }
	}

	public void Initialize()
	{
		System.Collections.Generic.List<GameObject> stars = new System.Collections.Generic.List<GameObject>();
		for (Transform t; (t = transform.Find("Star_" + (stars.Count + 1))) != null; ) stars.Add(t.gameObject);
		_stars = stars.ToArray();
		Transform mark = transform.Find("Acquire");
		_acquireMark = mark != null ? mark.gameObject : null;
	}

	public void SetRarity(int rarity, int limitRarity)
	{
		_rarity = Mathf.Min(rarity, _stars.Length);
		Light(0);
		if (_acquireMark != null) _acquireMark.SetActive(IsAcquireShow);
	}

	public void SetPlayingIndex(int index)
	{
		_playingIndex = index;
		_next = Time.time;
	}

	public bool IsFinished() { return _lit >= _rarity; }

	public void StopAnimation() { _playingIndex = -1; }

	public void Cancel()
	{
		StopAnimation();
		Light(_rarity);
	}

	void Light(int count)
	{
		_lit = count;
		for (int i = 0; i < _stars.Length; i++) _stars[i].SetActive(i < count);
	}

	void Update()
	{
		if (_playingIndex < 0 || _lit >= _rarity || Time.time < _next) return;
		_next = Time.time + STAR_INTERVAL;
		Light(_lit + 1);
	}
}
