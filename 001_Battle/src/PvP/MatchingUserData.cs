/*
 * Holds the data of a matched opponent, filled either from a matching response or from a past
 * battle log entry. A copy constructor duplicates an instance, and CopyTo copies into an existing
 * one. In every case the unit ID array is copied element by element into an array this object
 * owns, and MainUnitId reads its first element.
 */
namespace PvP
{
	/// <summary>
	/// マッチング相手のデータ
	/// </summary>
	public class MatchingUserData
	{
		/// <summary>
		/// 名前
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// トロフィー数
		/// </summary>
		public int Trophy { get; private set; }

		/// <summary>
		/// 防衛回数
		/// </summary>
		public int DefenseCount { get; private set; }

		/// <summary>
		/// 防衛勝利数
		/// </summary>
		public int DefenseWin { get; private set; }

		/// <summary>
		/// 防衛敗北数
		/// </summary>
		public int DefenseLose { get { return DefenseCount - DefenseWin; } }

		/// <summary>
		/// 召喚できるリーダーユニット達のID
		/// </summary>
		public int[] DrawUnitIds { get; private set; }

		/// <summary>
		///召喚できる主力ユニットのID
		/// </summary>
		public int MainUnitId { get { return DrawUnitIds != null ? DrawUnitIds[0] : 0; } }

		/// <summary>
		/// 勝利時加算トロフィー数
		/// </summary>
		public int WinTrophyNum { get; private set; }

		/// <summary>
		/// 敗北時減算トロフィー数
		/// </summary>
		public int LoseTrophyNum { get; private set; }

		/// <summary>
		/// constructor
		/// </summary>
		private MatchingUserData()
		{
			
		}

		/// <summary>
		/// 受信情報格納用constructor
		/// </summary>
		/// <param name="data">マッチング受信データ</param>
		public MatchingUserData(REM_DATA_pvp_matching_data data)
		{
			Name = data.name;
			Trophy = data.trophy;
			DefenseCount = data.defense_count;
			DefenseWin = data.defense_win;
			// The array is sized from the received list and filled element by element, so it does
			// not share storage with the received data.
			DrawUnitIds = new int[data.draw_unit_id.Count];
			for (int loop = 0; loop < DrawUnitIds.Length; loop++)
			{
				DrawUnitIds[loop] = data.draw_unit_id[loop];
			}
			WinTrophyNum = data.win_trophy_num;
			LoseTrophyNum = data.lose_trophy_num;
		}

		/// <summary>
		/// 過去戦歴データ格納用constructor
		/// </summary>
		/// <param name="pastData">過去戦歴データ</param>
		public MatchingUserData(BattleLogData pastData)
		{
			// A past log supplies only the opponent's leader unit, so DrawUnitIds holds exactly
			// one element, which MainUnitId then returns.
			Name = pastData.enemyData.name;
			Trophy = pastData.enemyData.trophy;
			DefenseCount = pastData.enemyData.defense_num;
			DefenseWin = pastData.enemyData.defense_win;
			DrawUnitIds = new int[1] { pastData.enemyData.leader_unit_id };
			// The trophy gain and loss are set to 0 because they are not taken from the log.
			WinTrophyNum = 0;
			LoseTrophyNum = 0;
		}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		/// <param name="refValue">コピー元</param>
		public MatchingUserData(MatchingUserData refValue)
		{
			Name = refValue.Name;
			Trophy = refValue.Trophy;
			DefenseCount = refValue.DefenseCount;
			DefenseWin = refValue.DefenseWin;
			// Allocates a new array so the copy and refValue never share unit IDs;
			// refValue.DrawUnitIds must be non-null.
			DrawUnitIds = new int[refValue.DrawUnitIds.Length];
			for (int loop = 0; loop < refValue.DrawUnitIds.Length; loop++)
			{
				DrawUnitIds[loop] = refValue.DrawUnitIds[loop];
			}
			WinTrophyNum = refValue.WinTrophyNum;
			LoseTrophyNum = refValue.LoseTrophyNum;
		}

		/// <summary>
		/// データをコピーする
		/// </summary>
		/// <param name="dest">コピー先</param>
		public void CopyTo(MatchingUserData dest)
		{
			dest.Name = Name;
			dest.Trophy = Trophy;
			dest.DefenseCount = DefenseCount;
			dest.DefenseWin = DefenseWin;
			// Reuses dest's array when its length already matches and allocates a new one
			// otherwise. For example, copying three IDs into a dest holding one allocates a
			// three-element array.
			if (dest.DrawUnitIds == null || dest.DrawUnitIds.Length != DrawUnitIds.Length)
			{
				dest.DrawUnitIds = new int[DrawUnitIds.Length];
			}
			for (int loop = 0; loop < DrawUnitIds.Length; loop++)
			{
				dest.DrawUnitIds[loop] = DrawUnitIds[loop];
			}
			dest.WinTrophyNum = WinTrophyNum;
			dest.LoseTrophyNum = LoseTrophyNum;
		}
	}
}
