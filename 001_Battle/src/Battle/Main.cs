using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleLoad;
using BattleDataInfo;
using GridInput;

namespace Battle
{
	/// <summary>
	/// Root of the battle scene (as BattleMain): creates the shared battle state and managers, loads
	/// the mission, builds the field (grid, the player's platoon from the deck, wave 1 of the
	/// mission; or a single battle left off, from the retry data) and starts the first phase.
	/// </summary>
	public class Main : BattleBehaviour
	{
		public DataAccessor data;

		IEnumerator Start()
		{
			yield return StartCoroutine(SetupManagers());
			yield return StartCoroutine(LoadResources());
			Common.RetryDataManager retry = Common.RetryDataManager.Instance;
			yield return StartCoroutine(InitBattleDataInfo.battleMode == Mode.SINGLE && retry.IsBattlePhase() && retry.GetMissionId() == data.MissionID ? ResumeField(retry) : CreateField());

			Time.timeScale = g_db.BattleAdjustmentParam.get_floatValue(0);
			MissionDatabase.Instance.IsBattleActive = true;
			initialized = true;
			PhaseStarter.StartPhase(Infomation.PhaseID.START_MISSION, data);
		}

		/// <summary>Shared state and managers, each waited on until ready (same order as the PvP map editor).</summary>
		IEnumerator SetupManagers()
		{
			data = DataAccessor.CreateInstance();
			data.phaseManageObject = new GameObject("PhaseManager");
			data.phaseManageObject.transform.parent = transform;
			data.currentTeamID = Infomation.TeamID.USER;
			data.waveIndex = 0;

			data.systemInfomation = SystemInfomation.CreateInstance();
			data.systemInfomation.transform.parent = transform;
			while (!data.systemInfomation.initialized) yield return null;

			CreateGameObject<MissionDatabase>("MissionDatabase", gameObject);
			CreateGameObject<UnitMotionDatabase>("UnitMotionDatabase", gameObject);
			CreateGameObject<EffectLoadDataManager>("EffectLoadDatabase", gameObject);
			BattleLoadManager.CreateInstance();
			while (!BattleLoadManager.Instance.IsInitialized) yield return null;
			LightSettingManager.CreateInstance(gameObject);
			while (!LightSettingManager.Instance.initialized) yield return null;

			data.objectList = CreateGameObject<ObjectList>("ObjectList", gameObject);
			data.aiManager = CreateGameObject<Unit.AIManager>("AIManager", gameObject);
			CreateGameObject<unit.UnitManager>("UnitManager", gameObject);
			if (GameObject.Find("SkillRunSceneManager") == null) new GameObject("SkillRunSceneManager").AddComponent<SkillRunScene.SkillRunSceneManager>();
			data.uiRoot = GameObject.Find("2DUI");
			GridManager.CreateInstance(gameObject, Infomation.GRID_LAYOUT_WIDTH, Infomation.GRID_LAYOUT_HEIGHT);
			data.trapManager = TrapManager.CreateInstance(gameObject);
			data.stageBG = StageBGManager.CreateInstance(gameObject);
			data.stageInfluenceManager = StageInfluenceManager.CreateInstance(gameObject);
			while (!data.stageBG.isInitialized || !data.trapManager.initialized) yield return null;

			GameObject cameraRoot = GameObject.Find("GameCameraRoot");
			if (cameraRoot != null && cameraRoot.GetComponent<GameCameraMgr.MainCameraManager>() == null)
			{
				cameraRoot.AddComponent<GameCameraMgr.MainCameraManager>();
			}
			if (cameraRoot != null) cameraRoot.GetComponent<GameCameraMgr.MainCameraManager>().Initialize();	// zooms allowed
		}

		/// <summary>The mission table, then the common, stage and unit bundles of everything that will stand on the field.</summary>
		IEnumerator LoadResources()
		{
			int missionId = InitBattleDataInfo.GetMissionId();
			data.MissionID = missionId;
			MissionDatabase.Instance.LoadMissionTable(missionId);
			while (MissionDatabase.Instance.isLoading) yield return null;

			BattleLoadManager.Instance.LoadCommon();
			int bgType = g_db.MissionBattleParam.get_missionStageBGType(missionId);
			if (bgType != 0) BattleLoadManager.Instance.LoadStageBG(bgType);
			foreach (ObjectBase.DATA d in data.systemInfomation.GetAllUnitObjectBaseDataArray()) BattleLoadManager.Instance.LoadUnit(d.huid);
			foreach (ObjectBase.DATA d in MissionDatabase.Instance.GetAllWaveObjectArray()) if (d.huid > 0) BattleLoadManager.Instance.LoadUnit(d.huid);
			// everything above is scheduled under BATTLE: load it all, then lay out the stage
			BattleLoadManager.Instance.LoadResourceByBATTLECaregory();
			while (!BattleLoadManager.Instance.CheckFinishLoadByBATTLECaregory()) yield return null;
			if (bgType != 0) data.stageBG.CreateStageBG(bgType);
		}

		/// <summary>Player platoon (main slots incl. the support unit) and wave 1, placed on the grid; waits until every object is built.</summary>
		IEnumerator CreateField()
		{
			GameObject root = new GameObject("Objects");
			root.transform.parent = transform;
			var created = new List<ObjectBase>();
			foreach (ObjectBase.DATA d in data.systemInfomation.GetAllUnitObjectBaseDataArray())
			{
				// player units stand in the first layout column, one row per slot (slot = 4 - register)
				d.gridX = 1;
				d.gridY = d.slot;
				ObjectBase unit = ObjectBase.CreateGameObject<ObjectBase>(d, root);
				data.systemInfomation.RegisterTargetUnit(d.unitIndex, unit);
				created.Add(unit);
			}
			foreach (ObjectBase.DATA d in MissionDatabase.Instance.GetWaveObjectArray(data.WaveNumber))
			{
				created.Add(ObjectBase.CreateGameObject<ObjectBase>(d, root));
			}
			foreach (ObjectBase o in created)
			{
				while (o != null && !o.initialized) yield return null;
			}
		}

		/// <summary>
		/// A single battle left off (retry data of the battle phase): its wave, turns, random sequence, unit slots, objects
		/// (cells, HP, statuses), traps, stage objects and kills as saved; WaveStartPhase goes on at the saved phase.
		/// </summary>
		IEnumerator ResumeField(Common.RetryDataManager retry)
		{
			GameObject root = new GameObject("Objects");
			root.transform.parent = transform;
			data.WaveNumber = retry.GetBattleWaveNo();
			data.totalTurnCount = retry.GetBattleTotalTurnCount();
			data.resumePhase = (Infomation.PhaseID)retry.GetInitialBattlePhase();
			InitBattleDataInfo.SetInitRandamSeed(retry.GetBattleRandomSeed());
			data.systemInfomation.RandomNumberGenerator.Reset(retry.GetBattleRandomSeed());
			data.systemInfomation.RandomNumberGenerator.AddCount(retry.GetBattleRandomCount());
			data.systemInfomation.unitDataManager.ImportJsonData(retry.GetRegisteredUnitData());
			data.trapManager.CreateMines(retry.GetRegisterdTrapDataArray());
			data.stageInfluenceManager.CreateObjects(retry.GetRegisterdStageInfluenceDataArray());
			retry.SetupKillEnemyList();
			foreach (Common.RETRY_BATTLE_OBJECT.EXPORT_DATA e in retry.GetObjectListDataArray())
			{
				if (e.OBJECT_DATA.teamID == Infomation.TeamID.TERRAIN) continue;	// mines: the traps above
				ObjectBase o = ObjectBase.CreateGameObject<ObjectBase>(e.OBJECT_DATA, root);
				if (o.isPlayerUnit) data.systemInfomation.RegisterTargetUnit(e.OBJECT_DATA.unitIndex, o);
				while (!o.initialized) yield return null;
				o.ReceiveDamage(o.battleData.hp - e.HP);
				o.status.SetupInitialData(e.statusArray);
				o.summonTotalCount = e.summonTotalCount;
			}
		}
	}
}
