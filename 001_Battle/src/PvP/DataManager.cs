// Missing own class: the PvP data hub kept across scenes (event, own record, opponent, battle result, replay), one object.
using LitJson;
using UnityEngine;

namespace PvP
{
	public partial class DataManager : Battle.BattleBehaviour
	{
		// The viewer's side of a replay and how the replayed attack ended.
		public class ReplayInfo
		{
			public bool IsAttacker;
			public bool isPlayerDeath;		// the attacker lost: a withdrawal in the record ends as a failure
		}

		const string OBJECT_NAME = "PvPDataManager";

		public static string SaveDataPath { get { return Application.persistentDataPath + "/pvp_map_edit.json"; } }
		public static string ReplaySaveDataPath { get { return Application.persistentDataPath + "/pvp_replay.json"; } }

		public EventInfo EventInfo { get; private set; }
		public PlayerData PlayerData { get; private set; }
		public LeagueRecordData LeagueRecord { get; private set; }
		public MatchingUserData OpponentUserData { get; private set; }
		public BattleResultData BattleResultData { get; private set; }
		public bool IsWin { get; set; }
		public DefenseBattleLogData DefenseLog { get; set; }
		public BreakAttackInfoData BreakAttackInfo { get; set; }
		public LeagueEndData LeagueEnd { get; set; }
		public JsonData OpponentMapData { get; set; }
		public ReplayInfo ReplayData { get; set; }

		public static DataManager GetObject()
		{
			DataManager dm = ConfirmObject();
			if (dm == null)
			{
				GameObject go = new GameObject(OBJECT_NAME);
				DontDestroyOnLoad(go);
				dm = go.AddComponent<DataManager>();
			}
			return dm;
		}

		// The one ready flag its users wait on (MapEditScene waits initialized).
		void Awake() { initialized = true; }

		public static DataManager ConfirmObject()
		{
			GameObject go = GameObject.Find(OBJECT_NAME);
			return go != null ? go.GetComponent<DataManager>() : null;
		}

		public void SetupEventInfo(EventInfo info) { EventInfo = info; }
		public void SetupPlayerData(PlayerData data) { if (data != null) PlayerData = data; }
		public void SetupLeagueRecordData(LeagueRecordData data) { LeagueRecord = data; }
		public void SetupOpponentUserData(MatchingUserData data) { OpponentUserData = data; }
		public void ResetOpponentUserData() { OpponentUserData = null; }
		public void SetupBattleResultData(BattleResultData data) { BattleResultData = data; }

		// Drops a map edit that was left unfinished (its save file).
		public void RemoveInterruptionEditData()
		{
			Common.JsonParser.FileRemove(SaveDataPath);
		}
	}
}
