using System;
using UnityEngine;

namespace LayoutEffect
{
	/// <summary>
	/// One step of an effect's animation sequence: the child named eventName under the root (the root itself
	/// when there is none) is shown and plays its animator state of that name. Handlers run per slot: START (Setup; by
	/// default it plays), BEGIN (playing began), END (finished, seen by Update, which the owner calls each
	/// frame), HIDE (after END; by default it hides the object).
	/// </summary>
	[Serializable]
	public class EffectAnimationEvent
	{
		public delegate void AccessHandler();

		public const int START = 0, BEGIN = 1, END = 3, HIDE = 4;
		const int EVENT_MAX = 5;
		protected GameObject _target;
		GameObject _root;
		string _stateName;
		Animator _animator;
		AccessHandler[] _handlers = new AccessHandler[EVENT_MAX];
		bool _playing;

		public static EffectAnimationEvent Create(GameObject root, int eventIndex, string tableName, int targetIndex)
		{
			return Create<EffectAnimationEvent>(root, eventIndex, tableName, targetIndex);
		}

		public static T Create<T>(GameObject root, int eventIndex, string tableName, int targetIndex) where T : EffectAnimationEvent, new()
		{
			T ev = new T();
			ev.Initialize(eventIndex, root, tableName, targetIndex);
			return ev;
		}

		protected virtual void Initialize(int settableEventCount, GameObject rootObj, string tableName, int targetIndex)
		{
			_stateName = tableName;
			_root = rootObj;
			_target = composeScene.UnitLayoutBase.SearchObject(rootObj, tableName) ?? rootObj;
			_animator = _target.GetComponent<Animator>();
			_handlers[START] = Play;
			_handlers[HIDE] = () => _target.SetActive(false);
		}

		public void RegisterEvent(int index, AccessHandler handler) { _handlers[index] += handler; }

		public void ClearEvent(int index) { _handlers[index] = null; }

		public void ResetEvent(int index, AccessHandler handler) { _handlers[index] = handler; }

		public void RunEvent(int index)
		{
			if (_handlers[index] != null) _handlers[index]();
		}

		public void Setup() { RunEvent(START); }

		// Shows the object (and its parents up to the root) and starts its animation.
		public void Play()
		{
			for (Transform t = _target.transform; t != null; t = t == _root.transform ? null : t.parent) t.gameObject.SetActive(true);
			if (_animator != null) _animator.Play(_stateName, 0, 0f);
			_playing = true;
			RunEvent(BEGIN);
		}

		public void Stop() { _playing = false; }

		public void Cancel() { _playing = false; }

		// Finished when the animator state has played once (no animator: at once).
		public virtual bool IsFinished()
		{
			return _animator == null || _animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
		}

		public void Update()
		{
			if (!_playing || !IsFinished()) return;
			_playing = false;
			RunEvent(END);
			RunEvent(HIDE);
		}
	}
}
