namespace PvP
{
	/// <summary>
	/// リザルト画面に表示するユーザーの情報
	/// </summary>
	public class BattleResultUserData
	{
		/// <summary>
		/// 名前
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// リーダーユニットのID
		/// </summary>
		public int LeaderUnitId { get; private set; }

		/// <summary>
		/// トロフィー数
		/// </summary>
		public int BaseTrophy { get; private set; }

		/// <summary>
		/// 増加or減少したトロフィー数
		/// </summary>
		public int GetTrophyNum { get; private set; }

		/// <summary>
		/// 実績ボーナス
		/// </summary>
		public int AchievementBonus { get; private set; }

		/// <summary>
		/// Values are taken as received; GetTrophyNum may be an increase or a decrease.
		/// </summary>
		public BattleResultUserData(REM_DATA_pvp_end_user_result data)
		{
			Name = data.name;
			LeaderUnitId = data.leader_unit_id;
			BaseTrophy = data.base_trophy;
			GetTrophyNum = data.get_trophy_num;
			AchievementBonus = data.achievement_bonus;
		}
	}


	/// <summary>
	/// バトルが終了したときにサーバーから送られてくるデータ
	/// </summary>
	public class BattleResultData
	{
		/// <summary>
		/// リザルト画面に表示するプレイヤーの情報
		/// </summary>
		public BattleResultUserData PlayerResult { get; private set; }

		/// <summary>
		/// リザルト画面に表示する対戦相手の情報
		/// </summary>
		public BattleResultUserData EnemyResult { get; private set; }

		/// <summary>
		/// 臨時報酬発行フラグ
		/// </summary>
		public bool IsIssued { get; private set; }

		public BattleResultData(REM_RENLANO_main_pvp_end data)
		{
			// A missing side leaves its result null, so the result screen must null-check both.
			if (data.player_data != null)
				PlayerResult = new BattleResultUserData(data.player_data);
			if (data.enemy_data != null)
				EnemyResult = new BattleResultUserData(data.enemy_data);
			// Only a flag value of exactly 1 counts as issued; any other value means false.
			IsIssued = (data.issue_flg == 1);
		}
	}
}
