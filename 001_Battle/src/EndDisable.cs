using UnityEngine;

/// <summary>
/// Closes a panel by playing its tweens in reverse (StartTw); when they finish the panel is turned
/// off, or destroyed when _destroyFlg is set.
/// </summary>
public class EndDisable : MonoBehaviour
{
	public bool _destroyFlg = false;

	public void StartTw()
	{
		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		if (tweens.Length == 0)
		{
			End();
			return;
		}
		EventDelegate.Add(tweens[0].onFinished, End, true);
		foreach (UITweener tw in tweens)
		{
			tw.PlayReverse();
		}
	}

	void End()
	{
		if (_destroyFlg)
		{
			Destroy(gameObject);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
