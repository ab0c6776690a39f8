// Missing own part: the PvP side of a battle in "GameMain" (Battle.Mode PVP / PVP_TEST_PLAY / PVP_REPLAY). The battle is set
// up on the defender's map (PvP.BattleDataManager on the PvP data object), the map's units join the mission's waves, and the
// end is reported: an attack sends main/pvp/end (win flag, the defence units destroyed, replay from Recorder) and shows "PvPResult"; a test play goes
// back to the map editor, a replay to the record screen.
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Battle;
using BattleDataInfo;

namespace PvP
{
	public static class BattleSide
	{
		public static bool IsPvP
		{
			get { Mode m = InitBattleDataInfo.battleMode; return m == Mode.PVP || m == Mode.PVP_TEST_PLAY || m == Mode.PVP_REPLAY; }
		}

		static BattleDataManager Current
		{
			get { DataManager dm = DataManager.ConfirmObject(); return dm != null ? dm.GetComponent<BattleDataManager>() : null; }
		}

		// The attack's turn limit (the defence map mission's PvPMissionParam); 0 outside PvP.
		public static int LimitTurnCount
		{
			get { BattleDataManager bdm = Current; return IsPvP && bdm != null ? bdm.num_limitTurnCount : 0; }
		}

		static readonly Dictionary<int, JsonData> _mapUnits = new Dictionary<int, JsonData>();	// the battle's uid of each map unit -> the unit

		// The player's platoon on the mission of the defender map (a replay's map is inside its replay data).
		public static void Setup(DataManager dm, Mode mode)
		{
			BattleDataManager bdm = Current ?? BattleDataManager.CreateComponent(dm.gameObject, dm);
			if (mode == Mode.PVP_REPLAY) bdm.SetupReplayData(dm.OpponentMapData, true);
			else bdm.SetupOpponentMapData(dm.OpponentMapData);
			UserInfo.Instance.UpdateDeckData();	// the player's platoon is the primary deck (as PlayerData.DeckUnits shows it)
			InitBattleDataInfo.InitializeAsSingleBattleUseUnitComposeManagerAndUnitDataInfo(bdm.GetMapMissionId());
			if (mode == Mode.PVP_REPLAY) InitBattleDataInfo.SetInitRandamSeed(Recorder.ConvertRandomSeed(bdm.GetReplayRecordData()));	// the recorded battle's seed
			InitBattleDataInfo.battleMode = mode;
			Common.Menu.CommonMoveScene.MoveScene("GameMain");
		}

		// Mission start: a replay's Recorder plays its record (false: any other battle, which is recorded).
		public static bool ImportReplay()
		{
			return InitBattleDataInfo.battleMode == Mode.PVP_REPLAY && Recorder.GetObject().ImportRecordData(Current.GetReplayRecordData());
		}

		// MissionDatabase: the defender map's units stand in their waves, numbered on from the mission's objects.
		public static void AddMapUnits(List<ObjectBase.DATA[]> waves, int uid)
		{
			BattleDataManager bdm = Current;
			_mapUnits.Clear();
			if (!IsPvP || bdm == null) return;
			JsonData units = Common.JsonParser.GetJsonData(bdm.GetOpponentMapData(), JSON_DATA.SYSTEM_KEY.UNIT_DATA_ARRAY);
			for (int i = 0; units != null && i < units.Count; i++)
			{
				int wave = Common.JsonParser.GetIntFromJsonData(units[i], JSON_DATA.UNIT_KEY.WAVE_NO, 0);
				if (wave < 1 || wave > waves.Count) continue;
				ObjectBase.DATA d = JSON_DATA.ConvertJsonData(units[i]);
				d.uid = uid++;
				_mapUnits[d.uid] = units[i];
				d.aiType = MissionDatabase.ENEMY_AI_TYPE;
				var list = new List<ObjectBase.DATA>(waves[wave - 1]) { d };
				waves[wave - 1] = list.ToArray();
			}
		}

		// The mission clear / failed phases in PvP: report, then leave the battle for the PvP scene that follows it.
		public static IEnumerator End(bool win)
		{
			DataManager dm = DataManager.GetObject();
			string scene = null;
			switch (InitBattleDataInfo.battleMode)
			{
			case Mode.PVP:
				Recorder.GetObject().RegisterCommandData(Recorder.GameCommand.Id.FINISHED);		// a record ends with FINISHED
				JsonData deck = new JsonData();		// the attacker's platoon as units (the deck form: no wave)
				deck.SetJsonType(JsonType.Array);
				foreach (ObjectBase.DATA d in DataAccessor.Instance.systemInfomation.GetAllUnitObjectBaseDataArray()) { ObjectBase.DATA u = d; deck.Add(JSON_DATA.ExportUnitJsonData(ref u)); }
				Current.SetupAttackerPlattoon(deck);
				JsonData replay = Current.ExportReplayData(Recorder.GetObject().ExportRecordData());
				List<int> destroyed = new List<int>();	// the defence units the attacker destroyed (the map's UNIQUE_ID): all of a cleared wave, the fallen of this one
				foreach (KeyValuePair<int, JsonData> u in _mapUnits)
				{
					ObjectBase o = DataAccessor.Instance.objectList.GetObject(u.Key);
					if (Common.JsonParser.GetIntFromJsonData(u.Value, JSON_DATA.UNIT_KEY.WAVE_NO, 0) < DataAccessor.Instance.WaveNumber || (o != null && o.isDead))
						destroyed.Add(Common.JsonParser.GetIntFromJsonData(u.Value, JSON_DATA.UNIT_KEY.UNIQUE_ID, 0));
				}
				NHBattleEnd.ResultData result = null;
				yield return dm.StartCoroutine(NHBattleEnd.StartRequest(dm, win, destroyed, replay, r => result = r, null));
				if (result == null || !result.result) { Menu.SceneManager.StartScene(PvPMenuType.EVENT_INFO_VIEW); break; }
				dm.IsWin = win;
				dm.SetupBattleResultData(result.battleResult);
				dm.PlayerData.Trophy = result.battleResult.PlayerResult.BaseTrophy;	// the count after the battle, for the result screen and the PvP top
				scene = "PvPResult";
				break;
			case Mode.PVP_TEST_PLAY:
				MapEditScene.StartScene(MapEdit.Mode.CONFIRM, dm.GetMenuType(), win);	// not EDIT, which starts from a cleared map
				break;
			case Mode.PVP_REPLAY:
				Menu.SceneManager.StartScene(PvPMenuType.RECORD_VIEW);
				break;
			}
			InitBattleDataInfo.battleMode = Mode.NONE;	// the PvP battle is over: a mission loaded after it (the map editor's) gets no map units
			GameObject.Find("GameMain").GetComponent<game.GameMain>().GameEndProcess(scene);
		}
	}
}
