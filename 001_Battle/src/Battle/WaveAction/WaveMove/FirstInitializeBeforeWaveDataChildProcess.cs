/*
 * Wave-move child process that resets stage background movement and records the CPU, STAGE and
 * TERRAIN objects and the USER objects into the shared data. It then resets the grid map data,
 * runs the shared object-creation coroutine to completion and hands off to
 * BeforeWaveSequenceChildProcess.
 */
namespace Battle.WaveAction.WaveMove
{
	public class FirstInitializeBeforeWaveDataChildProcess : WaveActionSubPhaseItem.ChildProcess
	{
		protected override System.Collections.IEnumerator Run()
		{
			yield return null;

			_childProcessCommonData._accessor.stageBG.MoveInit();
			// The CPU, STAGE and TERRAIN results are concatenated in that order into one array.
			var objectBaselistBeforeWave = new System.Collections.Generic.List<ObjectBase>();
			objectBaselistBeforeWave.AddRange(_childProcessCommonData._accessor.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, false, false, false));
			objectBaselistBeforeWave.AddRange(_childProcessCommonData._accessor.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.STAGE, false, false, false));
			objectBaselistBeforeWave.AddRange(_childProcessCommonData._accessor.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.TERRAIN, false, false, false));
			// These arrays are filled before CreateObjectProcess runs, so they hold the objects
			// present at this point.
			_childProcessCommonData._objectBaseAryInBeforeWave = objectBaselistBeforeWave.ToArray();
			GridInput.GridManager.Instance.MapGridData.ResetData();
			_childProcessCommonData._playerObjectBaseAryInBeforeWave = _childProcessCommonData._accessor.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.USER, false, false, false);
			var nowCoroutine = WaveActionSubPhase.CreateObjectProcess(_childProcessCommonData);
			while (nowCoroutine.MoveNext()) yield return null;
			this.CreateNextChildProcessAndDestroyThisChildProcess<BeforeWaveSequenceChildProcess>();
		}
	}
}
