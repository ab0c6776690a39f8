using UnityEngine;

namespace Common.Menu
{
	/// <summary>
	/// Added to a dialog to run its opening tweens (one tween group, this object and below) and to
	/// destroy it once its closing tween has had the given time.
	/// </summary>
	public class TweenControl : MonoBehaviour
	{
		float _destroyTime = -1f;

		public void StartGroup(int group)
		{
			foreach (UITweener tw in GetComponentsInChildren<UITweener>())
			{
				if (tw.tweenGroup == group)
				{
					tw.ResetToBeginning();
					tw.PlayForward();
				}
			}
		}

		public void SetDestroyTime(float time)
		{
			_destroyTime = time;
		}

		void Update()
		{
			if (_destroyTime < 0f) return;
			_destroyTime -= Time.deltaTime;
			if (_destroyTime < 0f) Destroy(gameObject);
		}
	}
}
