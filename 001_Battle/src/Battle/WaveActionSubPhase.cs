using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battle.WaveAction;

namespace Battle
{
	/// <summary>
	/// The wave show (mission start or move to the next wave): runs the WaveAction child-process
	/// chain on its own object until the last process destroys that object. The timings are the
	/// WaveActionSettingParam values (its accessor reads no records, so they are set here).
	/// </summary>
	public class WaveActionSubPhase : BattleBehaviour
	{
		public enum SubPhaseType { MISSION_START, WAVE_MOVE }

		public class ActionParam
		{
			public float waitTimeFromInitToUIStart = 0.1f;
			public float waitTimeFromUIStartToPlayerUnitMoveStart = 0.2f;
			public float playerUnitMoveSpeedFromDisplayOut = 4.0f;
			public float waitTimeFromPlayerUnitMoveStartToChangePslayerUnitMoveSpeed = 0.2f;
			public float stgeBGMoveSpeed = 20.0f;
			public float changePlayerUnitMoveSpeed = 12.0f;
			public float waitTimeFromChangePslayerUnitMoveSpeedToMoveEffectStart = 0.1f;
			public float waitTimeFromMoveEffectStartToMoveEffectEnd = 0.3f;
			public float addTimeMoveEffect = 0.2f;
			public float waitTimeFromMoveEffectEndToSetStageBGMoveEnd = 0.1f;
		}

		public static readonly ActionParam actionParamData = new ActionParam();

		GameObject _chain;

		/// <summary>Starts the chain for the phase; the wave's objects are created by its first process.</summary>
		public static WaveActionSubPhase StartSubPhase(DataAccessor accessor, SubPhaseType type, GameObject parent)
		{
			WaveActionSubPhase sub = CreateGameObject<WaveActionSubPhase>("WaveActionSubPhase", parent);
			var common = new WaveActionSubPhaseItem.ChildProcessCommonData { _accessor = accessor };
			sub._chain = new GameObject("WaveActionChildProcess");
			sub._chain.transform.parent = sub.transform;
			if (type == SubPhaseType.MISSION_START) WaveActionSubPhaseItem.ChildProcess.Begin<WaveAction.MissionStart.FirstInitializeDataChildProcess>(sub._chain, common, type);
			else WaveActionSubPhaseItem.ChildProcess.Begin<WaveAction.WaveMove.FirstInitializeBeforeWaveDataChildProcess>(sub._chain, common, type);
			return sub;
		}

		/// <summary>True once the last child process has removed the chain.</summary>
		public bool IsEnd() { return _chain == null; }

		public void Cancel()
		{
			if (_chain != null)
			{
				foreach (WaveActionSubPhaseItem.ChildProcess p in _chain.GetComponents<WaveActionSubPhaseItem.ChildProcess>()) p.Cancel();
				Destroy(_chain);
			}
			Destroy(gameObject);
		}

		/// <summary>
		/// Creates the objects of the current wave that are not on the field yet (units, stage
		/// objects) and waits until each is built; they become _objectBaseAryInAfterWave.
		/// </summary>
		public static IEnumerator CreateObjectProcess(WaveActionSubPhaseItem.ChildProcessCommonData common)
		{
			DataAccessor data = common._accessor;
			GameObject root = GameObject.Find("Objects");
			var wave = new List<ObjectBase>();
			foreach (ObjectBase.DATA d in MissionDatabase.Instance.GetWaveObjectArray(data.WaveNumber))
			{
				ObjectBase o = data.objectList.GetObject(d.uid);
				if (o == null) o = ObjectBase.CreateGameObject<ObjectBase>(d, root);
				wave.Add(o);
			}
			foreach (ObjectBase o in wave)
			{
				while (o != null && !o.initialized) yield return null;
			}
			common._objectBaseAryInAfterWave = wave.ToArray();
		}
	}
}
