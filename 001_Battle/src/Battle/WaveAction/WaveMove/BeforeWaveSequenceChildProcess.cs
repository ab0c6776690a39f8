using System.Collections;
using UnityEngine;

namespace Battle.WaveAction.WaveMove
{
	/// <summary>
	/// Move to the next wave: what is left of the last wave (dead units, stage and terrain objects)
	/// leaves the field, then the now-wave sequence brings the new wave in.
	/// </summary>
	public class BeforeWaveSequenceChildProcess : WaveActionSubPhaseItem.ChildProcess
	{
		protected override IEnumerator Run()
		{
			yield return null;
			foreach (ObjectBase o in _childProcessCommonData._objectBaseAryInBeforeWave)
			{
				if (o != null) Destroy(o.gameObject);
			}
			yield return null;
			CreateNextChildProcessAndDestroyThisChildProcess<InitializeNowWaveDataChildProcess>();
		}
	}
}
