using System;
using UnityEngine;

namespace LayoutEffect
{
	/// <summary>
	/// One event-driven animation of an effect object (the child named by its table name): Setup plays
	/// it and runs its start handlers (event 0); Update, called each frame by the owner, runs the end
	/// handlers (event 3) once the animation is finished. Handlers are registered per event index.
	/// </summary>
	[Serializable]
	public class EffectAnimationEvent
	{
		public delegate void AccessHandler();

		const int EVENT_MAX = 5;
		protected GameObject _target;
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
			_target = composeScene.UnitLayoutBase.SearchObject(rootObj, tableName) ?? rootObj;
		}

		public void RegisterEvent(int index, AccessHandler handler) { _handlers[index] += handler; }

		public void ClearEvent(int index) { _handlers[index] = null; }

		public void ResetEvent(int index, AccessHandler handler) { _handlers[index] = handler; }

		public void RunEvent(int index)
		{
			if (_handlers[index] != null) _handlers[index]();
		}

		public void Setup()
		{
			_target.SetActive(true);
			_playing = true;
			RunEvent(0);
		}

		public virtual bool IsFinished() { return true; }

		public void Update()
		{
			if (!_playing || !IsFinished()) return;
			_playing = false;
			RunEvent(3);
		}
	}
}
