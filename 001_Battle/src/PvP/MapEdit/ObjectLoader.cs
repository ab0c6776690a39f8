// Missing own class: waits until a placed object has finished its set-up (model, status), runs the callback and removes
// itself, so callers wait on `loader != null`.
using System;
using Battle;
using UnityEngine;

namespace PvP.MapEdit
{
	public class ObjectLoader : MonoBehaviour
	{
		ObjectBase _target;
		Action _onLoaded;

		public static ObjectLoader CreateLoader(GameObject parent, ObjectBase target, Action onLoaded = null)
		{
			ObjectLoader loader = BattleBehaviour.CreateGameObject<ObjectLoader>("ObjectLoader", parent);
			loader._target = target;
			loader._onLoaded = onLoaded;
			return loader;
		}

		void Update()
		{
			if (_target != null && !_target.initialized) return;
			if (_onLoaded != null) _onLoaded();
			_onLoaded = null;
			Destroy(gameObject);
		}
	}
}
