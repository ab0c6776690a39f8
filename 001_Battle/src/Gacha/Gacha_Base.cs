using System.Collections;
using UnityEngine;

namespace Gacha
{
	/// <summary>
	/// Base of the gacha scene's layouts: Initialize runs as a coroutine (started by the subclass) and sets
	/// isBuilt when its objects are built; then the return button is set up once and Main runs every frame,
	/// LatePersonalUpdate after every Update.
	/// </summary>
	public abstract class Gacha_Base : MonoBehaviour
	{
		public enum STATE_PHASE
		{
			INIT,
			MAIN,
			FINALIZE,
		}

		protected STATE_PHASE _statePhase = STATE_PHASE.INIT;
		protected bool _initEnd;
		// The layout's objects are built (set by Initialize).
		public bool isBuilt;

		protected abstract IEnumerator Initialize();

		protected abstract void Main();

		protected abstract void LatePersonalUpdate();

		protected abstract void SetupReturenButton();

		public abstract void Finish();

		protected virtual void Update()
		{
			if (_statePhase == STATE_PHASE.INIT && isBuilt)
			{
				_initEnd = true;
				SetupReturenButton();
				_statePhase = STATE_PHASE.MAIN;
			}
			if (_statePhase == STATE_PHASE.MAIN) Main();
		}

		protected virtual void LateUpdate()
		{
			if (_initEnd) LatePersonalUpdate();
		}
	}
}
