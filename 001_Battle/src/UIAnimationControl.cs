using UnityEngine;

/// <summary>A UI animation that tells its listeners when it has ended (no animation clips here: it ends after ANIME_TIME).</summary>
public class UIAnimationControl : MonoBehaviour
{
	public delegate void CallBackMessage();

	public const float ANIME_TIME = 0.5f;

	CallBackMessage _onEnd;
	float _time;

	public void AddAnimeEndMessage(CallBackMessage cb) { _onEnd += cb; }

	void Update()
	{
		if (_onEnd == null) return;
		_time += Time.deltaTime;
		if (_time < ANIME_TIME) return;
		CallBackMessage cb = _onEnd;
		_onEnd = null;
		cb();
	}
}
