using System.Collections;
using UnityEngine;

namespace Battle.WaveAction
{
	/// <summary>Parts of the wave show: the child-process base and the data the processes share.</summary>
	public class WaveActionSubPhaseItem
	{
		public class ChildProcessCommonData
		{
			public DataAccessor _accessor;
			public ObjectBase[] _objectBaseAryInAfterWave = new ObjectBase[0];
			public ObjectBase[] _objectBaseAryInBeforeWave = new ObjectBase[0];
			public ObjectBase[] _playerObjectBaseAryInBeforeWave = new ObjectBase[0];
		}

		/// <summary>One step of the chain: runs once, then hands over to the next step on the same object.</summary>
		public class ChildProcess : MonoBehaviour
		{
			protected ChildProcessCommonData _childProcessCommonData;
			protected WaveActionSubPhase.SubPhaseType _subPhaseType;

			public static T Begin<T>(GameObject chain, ChildProcessCommonData common, WaveActionSubPhase.SubPhaseType type) where T : ChildProcess
			{
				T p = chain.AddComponent<T>();
				p._childProcessCommonData = common;
				p._subPhaseType = type;
				return p;
			}

			void Start() { StartCoroutine(Run()); }

			protected virtual IEnumerator Run() { yield break; }

			public virtual void Cancel() { Destroy(this); }

			protected void CreateNextChildProcessAndDestroyThisChildProcess<T>() where T : ChildProcess
			{
				Begin<T>(gameObject, _childProcessCommonData, _subPhaseType);
				Destroy(this);
			}
		}
	}
}
