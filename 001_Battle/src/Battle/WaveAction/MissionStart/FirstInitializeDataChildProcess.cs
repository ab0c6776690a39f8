/*
 * Mission-start child process that resets stage background movement, builds objects through the
 * shared creation coroutine, then replaces itself with InitializeNowWaveDataChildProcess.
 */
namespace Battle.WaveAction.MissionStart
{
	public class FirstInitializeDataChildProcess : WaveActionSubPhaseItem.ChildProcess
	{
		protected override System.Collections.IEnumerator Run()
		{
			yield return null;
			_childProcessCommonData._accessor.stageBG.MoveInit();
			var nowCoroutine = WaveActionSubPhase.CreateObjectProcess(_childProcessCommonData);
			while (nowCoroutine.MoveNext()) yield return null;
			this.CreateNextChildProcessAndDestroyThisChildProcess<InitializeNowWaveDataChildProcess>();
		}
	}
}
