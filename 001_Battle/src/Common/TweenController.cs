using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// Plays a registered set of NGUI tweens together (a dialog's open/close animation) and tells
	/// when all have stopped. RegisterTweenAnimations takes the tweens of one tween group below an
	/// object; a tween stops by disabling itself when it ends.
	/// </summary>
	public class TweenController : MonoBehaviour
	{
		private readonly List<UITweener> _tweens = new List<UITweener>();

		public void Register(UITweener tween)
		{
			if (tween != null && !_tweens.Contains(tween)) _tweens.Add(tween);
		}

		public void Register(UITweener[] tweens)
		{
			foreach (UITweener t in tweens) Register(t);
		}

		// Only the tweens of the given group.
		public void Register(UITweener[] tweens, int group)
		{
			foreach (UITweener t in tweens) if (t.tweenGroup == group) Register(t);
		}

		// The group's tweens on obj and below (inactive ones too when includeInactive). forceInit
		// puts each at its start and stops it, so nothing plays before PlayFoward.
		public void RegisterTweenAnimations(GameObject obj, int group = 0, bool includeInactive = false, bool forceInit = true)
		{
			RegisterTweenAnimations<UITweener>(obj, group, includeInactive, forceInit);
		}

		public void RegisterTweenAnimations<T>(GameObject obj, int group, bool includeInactive, bool forceInit) where T : UITweener
		{
			foreach (T t in obj.GetComponentsInChildren<T>(includeInactive))
			{
				if (t.tweenGroup != group) continue;
				Register(t);
				if (forceInit)
				{
					t.Play(true);
					t.ResetToBeginning();
					t.enabled = false;
				}
			}
		}

		// reset: start each tween from its beginning instead of where it stands.
		public void PlayFoward(bool reset = false) { Play(true, reset); }
		public void PlayReverse(bool reset = false) { Play(false, reset); }

		private void Play(bool forward, bool reset)
		{
			foreach (UITweener t in _tweens)
			{
				if (t == null) continue;
				if (reset) { t.Play(forward); t.ResetToBeginning(); }
				t.Play(forward);
			}
		}

		// Coroutines: play, wait until all have stopped, then run onEnd.
		public IEnumerator StartPlayFoward(Action onEnd, bool reset = false)
		{
			PlayFoward(reset);
			return WaitStop(onEnd);
		}

		public IEnumerator StartPlayReverse(Action onEnd, bool reset = false)
		{
			PlayReverse(reset);
			return WaitStop(onEnd);
		}

		private IEnumerator WaitStop(Action onEnd)
		{
			while (!IsStopAnimation()) yield return null;
			if (onEnd != null) onEnd();
		}

		public void Stop()
		{
			foreach (UITweener t in _tweens) if (t != null) t.enabled = false;
		}

		// Puts every tween at its end state, stopped.
		public void SetupFinishedValue()
		{
			foreach (UITweener t in _tweens)
			{
				if (t == null) continue;
				t.Sample(1f, true);
				t.enabled = false;
			}
		}

		public void Clear() { _tweens.Clear(); }

		public int GetRegisterCount() { return _tweens.Count; }

		public bool IsStopAnimation()
		{
			foreach (UITweener t in _tweens) if (t != null && t.enabled) return false;
			return true;
		}

		public bool IsStopAnimation(int group)
		{
			foreach (UITweener t in _tweens) if (t != null && t.tweenGroup == group && t.enabled) return false;
			return true;
		}
	}
}
