// Missing own class: one entry of the PvP battle log (main/pvp/get_log_list), by attack or defence, with its replay ids.
namespace PvP
{
	public enum BattleLogType
	{
		RANKING_ATTACK = 1,
		RANKING_DEFENSE = 2,
	}

	public class BattleLogData
	{
		public BattleLogType attackerClassType { get; private set; }
		public REM_DATA_pvp_log.REM_STRUCT_enemy_data enemyData { get; private set; }
		public int replayLogId { get; private set; }
		public int replayTargetId { get; private set; }
		public bool isWin { get; private set; }			// battle_flg 1: the player won this fight
		public int getTrophyNum { get; private set; }
		public System.DateTime time { get; private set; }

		public BattleLogData(REM_DATA_pvp_log data)
		{
			attackerClassType = (BattleLogType)data.log_type;
			enemyData = data.enemy_data;
			replayLogId = data.replay_log_id;
			replayTargetId = data.replay_target_id;
			isWin = data.battle_flg == 1;
			getTrophyNum = data.get_trophy_num;
			time = Common.UnixTime.FromUnixTime(data.time);
		}
	}
}
