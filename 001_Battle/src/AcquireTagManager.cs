using System.Collections;
using UnityEngine;

/// <summary>
/// The drawn units' tags in the draw effect (under its third object): set up per draw, moved in together;
/// the tags of units new to the directory circle. Once every tag has moved in, each new unit gets the
/// new-unit effect (Gacha_Effect.AcquireUnit) in turn, then the end handler runs.
/// </summary>
internal class AcquireTagManager : MonoBehaviour
{
	const int TAG_MAX = 10;
	Gacha.AcquireObject[] _objects = new Gacha.AcquireObject[TAG_MAX];
	Gacha.Gacha_Effect _effect;
	EventDelegate _onEnd;
	int _count;
	int _movedIn;
	float _circleStart;

	public static AcquireTagManager CreateObject(GameObject root, Gacha.Gacha_Effect effect)
	{
		AcquireTagManager manager = root.AddComponent<AcquireTagManager>();
		manager._effect = effect;
		return manager;
	}

	public void SetupAcquireObject(int index, Gacha.AcquireObject acquireObj) { _objects[index] = acquireObj; }

	public void Setup(GachaEffectDef.UNIT_DATA[] units)
	{
		_count = Mathf.Min(units.Length, TAG_MAX);
		for (int i = 0; i < TAG_MAX; i++)
		{
			_objects[i].Setup(i < _count ? units[i] : GachaEffectDef.UNIT_DATA.INIT_INVALID_VALUE, i);
			if (i >= _count) _objects[i].SetVisibility(false);
		}
	}

	public void StartMoveInAnimation(EventDelegate onEnd)
	{
		_onEnd = onEnd;
		_movedIn = 0;
		_circleStart = 0f;
		for (int i = 0; i < _count; i++) _objects[i].StartMoveInAnimation(_objects[i].IsValid);
	}

	public void StopMoveInAnimation()
	{
		StopAllCoroutines();
		for (int i = 0; i < TAG_MAX; i++) _objects[i].SetVisibility(false);
	}

	// A new unit's tag has moved in and starts circling.
	public void StartMoveSircle()
	{
		if (_circleStart <= 0f) _circleStart = Time.time;
		TagMovedIn();
	}

	// A tag of a unit owned before has moved in.
	public void StartShowIcon() { TagMovedIn(); }

	// Circle phase of tag index: the tags share the circle evenly.
	public float CalculateTimeCount(int index)
	{
		float period = _objects[index].GetDelayTime;
		return Time.time - _circleStart + period * index / Mathf.Max(1, _count);
	}

	void TagMovedIn()
	{
		if (++_movedIn == _count) StartCoroutine(ShowNewUnits());
	}

	IEnumerator ShowNewUnits()
	{
		LayoutEffect.EffectAcquireUnit acquire = _effect.AcquireUnit;
		for (int i = 0; i < _count; i++)
		{
			if (!_objects[i].IsValid) continue;
			acquire.StartEffect(_objects[i].GetUnitId);
			while (!acquire.IsLoaded) yield return null;
			acquire.PlayEffect();
			while (!acquire.IsEffectFinished) yield return null;
		}
		if (_onEnd != null) _onEnd.Execute();
	}
}
