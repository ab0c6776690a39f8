using UnityEngine;

/// <summary>
/// The skill cut-in (added to "SkillRunSceneManager" by the battle UI): the unit's cut-in art is a
/// placeholder, so it is ready at once and "plays" for CUTIN_TIME seconds, then calls back.
/// </summary>
public class CutInScene : MonoBehaviour
{
	public delegate void CallBackMessage();

	public const float CUTIN_TIME = 1.0f;

	public bool loadend;
	public int unitId;
	CallBackMessage _callbacks;
	float _remaining = -1f;

	public void Initialize(int unitId)
	{
		this.unitId = unitId;
		loadend = true;
	}

	public void AddCallBackMessage(CallBackMessage cb) { _callbacks += cb; }

	/// <summary>Starts the cut-in (difPos: the slide offset of the art, unused with no art).</summary>
	public void SetandPlay(int difPos) { _remaining = CUTIN_TIME; }

	public void OnUpdate()
	{
		if (_remaining < 0f) return;
		_remaining -= Time.deltaTime;
		if (_remaining >= 0f) return;
		CallBackMessage cb = _callbacks;
		_callbacks = null;
		if (cb != null) cb();
	}

	public void DestroyObject()
	{
		_callbacks = null;
		_remaining = -1f;
		loadend = false;
		Destroy(this);
	}
}
