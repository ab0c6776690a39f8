/*
 * Holds a player's league battle record from the server in three parts: current-season counts, the
 * previous season's result, and all-time totals and bests. The outer constructor builds each part
 * from its matching received structure. Loss counts are derived from count minus wins rather than
 * stored. The all-time win rates are computed once, as integer percentages, at construction. The
 * copy constructors make independent part objects, while the CopyTo methods overwrite an existing
 * destination field by field.
 */
using System;
using System.Collections.Generic;
using Common;

namespace PvP
{
	/// <summary>
	/// 連盟戦戦歴情報
	/// </summary>
	public class LeagueRecordData
	{
		/// <summary>
		/// 連盟戦現在情報
		/// </summary>
		public NowData Now { get; private set; }

		/// <summary>
		/// 連盟戦前回情報
		/// </summary>
		public BeforeData Before { get; private set; }

		/// <summary>
		/// 連盟戦歴代情報
		/// </summary>
		public GeneralData General { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">戦歴情報受信データ</param>
		public LeagueRecordData(REM_DATA_history_data data)
		{
			// When data is null, Now, Before and General all stay null. The copy constructor and
			// CopyTo read all three parts without checks, so they expect an instance built from
			// non-null data.
			if (data != null)
			{
				// Each part is built from its own received structure. NowData and GeneralData read
				// fields directly, while BeforeData accepts null and records that through IsExist.
				Now = new NowData(data.league_history);
				Before = new BeforeData(data.before_league_history);
				General = new GeneralData(data.integration_history);
			}
		}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		/// <param name="refValue">コピー元</param>
		public LeagueRecordData(LeagueRecordData refValue)
		{
			// Creates new part objects rather than sharing refValue's, so a later CopyTo into
			// either instance leaves the other unchanged.
			Now = new NowData(refValue.Now);
			Before = new BeforeData(refValue.Before);
			General = new GeneralData(refValue.General);
		}

		/// <summary>
		/// データをコピーする
		/// </summary>
		/// <param name="dest">コピー先</param>
		public void CopyTo(LeagueRecordData dest)
		{
			// Writes into dest's existing part objects instead of replacing them, so code holding
			// dest.Now, dest.Before or dest.General sees the new values. All of dest's parts must
			// be non-null.
			Now.CopyTo(dest.Now);
			Before.CopyTo(dest.Before);
			General.CopyTo(dest.General);
		}

		/// <summary>
		/// 連盟戦現在情報クラス
		/// </summary>
		public class NowData
		{
			/// <summary>
			/// 攻撃回数
			/// </summary>
			public int AttackCount { get; private set; }

			/// <summary>
			/// 攻撃勝利数
			/// </summary>
			public int AttackWin { get; private set; }

			/// <summary>
			/// 攻撃敗北数
			/// </summary>
			public int AttackLose { get { return AttackCount - AttackWin; } }

			/// <summary>
			/// 攻撃連勝数
			/// </summary>
			public int AttackWinStreak { get; private set; }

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
			/// 防衛連勝数
			/// </summary>
			public int DefenseWinStreak { get; private set; }

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="data">各値の取得先</param>
			public NowData(REM_STRUCT_league_history data)
			{
				// Loss counts are not read here; AttackLose and DefenseLose are derived on access.
				// For example, 10 attacks with 6 wins give an AttackLose of 4.
				AttackCount = data.attack_count;
				AttackWin = data.attack_win;
				AttackWinStreak = data.attack_win_streak;
				DefenseCount = data.defense_count;
				DefenseWin = data.defense_win;
				DefenseWinStreak = data.defense_win_streak;
			}

			/// <summary>
			/// コピーコンストラクタ
			/// </summary>
			/// <param name="refValue">コピー元</param>
			public NowData(NowData refValue)
			{
				// Copies only the stored values; the derived loss counts follow from the copied
				// counts and wins.
				AttackCount = refValue.AttackCount;
				AttackWin = refValue.AttackWin;
				AttackWinStreak = refValue.AttackWinStreak;
				DefenseCount = refValue.DefenseCount;
				DefenseWin = refValue.DefenseWin;
				DefenseWinStreak = refValue.DefenseWinStreak;
			}

			/// <summary>
			/// 各値をコピーする
			/// </summary>
			/// <param name="dest">コピー先</param>
			public void CopyTo(NowData dest)
			{
				// The private setters on dest can be assigned because this code is inside NowData.
				dest.AttackCount = AttackCount;
				dest.AttackWin = AttackWin;
				dest.AttackWinStreak = AttackWinStreak;
				dest.DefenseCount = DefenseCount;
				dest.DefenseWin = DefenseWin;
				dest.DefenseWinStreak = DefenseWinStreak;
			}
		}

		/// <summary>
		/// 連盟戦前回情報クラス
		/// </summary>
		public class BeforeData
		{
			/// <summary>
			/// 前回データが存在しているか？
			/// </summary>
			public bool IsExist { get; private set; }

			/// <summary>
			/// クラスIDが0以外か？
			/// </summary>
			public bool IsValidClass { get; private set; }

			/// <summary>
			/// 連盟ネーム
			/// </summary>
			public string LeagueName { get; private set; }

			/// <summary>
			/// 開始時間
			/// </summary>
			public DateTime StartTime { get; private set; }

			/// <summary>
			/// 終了時間
			/// </summary>
			public DateTime EndTime { get; private set; }

			/// <summary>
			/// クラス名ID
			/// </summary>
			public int ClassId { get; private set; }

			/// <summary>
			/// 順位
			/// </summary>
			public int Rank { get; private set; }

			/// <summary>
			/// 攻撃回数
			/// </summary>
			public int AttackCount { get; private set; }

			/// <summary>
			/// 攻撃敗北数
			/// </summary>
			public int AttackLose { get { return AttackCount - AttackWin; } }

			/// <summary>
			/// 攻撃勝利数
			/// </summary>
			public int AttackWin { get; private set; }

			/// <summary>
			/// 防衛回数
			/// </summary>
			public int DefenseCount { get; private set; }

			/// <summary>
			/// 防衛敗北数
			/// </summary>
			public int DefenseLose { get { return DefenseCount - DefenseWin; } }

			/// <summary>
			/// 防衛勝利数
			/// </summary>
			public int DefenseWin { get; private set; }

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="refValue">各値の取得先</param>
			public BeforeData(REM_STRUCT_before_league_history refValue)
			{
				// A null structure means there is no previous-season record. IsExist is then false
				// and every other property keeps its default: false, null, the default DateTime,
				// or zero.
				IsExist = (refValue != null);

				if (refValue != null)
				{
					// IsValidClass is true for any nonzero class_id.
					IsValidClass = (refValue.class_id != 0);
					// LeagueName is not taken from the received structure; it is always set to an
					// empty string when a record exists.
					LeagueName = string.Empty;
					// start_date and end_date arrive as Unix times and are converted through
					// UnixTime.FromUnixTime.
					StartTime = UnixTime.FromUnixTime(refValue.start_date);
					EndTime = UnixTime.FromUnixTime(refValue.end_date);
					ClassId = refValue.class_id;
					Rank = refValue.class_rank;
					AttackCount = refValue.attack_count;
					AttackWin = refValue.attack_win;
					DefenseCount = refValue.defense_count;
					DefenseWin = refValue.defense_win;
				}
			}

			/// <summary>
			/// コピーコンストラクタ
			/// </summary>
			/// <param name="refValue">コピー元</param>
			public BeforeData(BeforeData refValue)
			{
				// Copies IsExist along with the other fields, so a copy of a missing record is
				// still marked missing and keeps its default values.
				IsExist = refValue.IsExist;
				IsValidClass = refValue.IsValidClass;
				LeagueName = refValue.LeagueName;
				StartTime = refValue.StartTime;
				EndTime = refValue.EndTime;
				ClassId = refValue.ClassId;
				Rank = refValue.Rank;
				AttackCount = refValue.AttackCount;
				AttackWin = refValue.AttackWin;
				DefenseCount = refValue.DefenseCount;
				DefenseWin = refValue.DefenseWin;
			}

			/// <summary>
			/// 各値をコピーする
			/// </summary>
			/// <param name="dest">コピー先</param>
			public void CopyTo(BeforeData dest)
			{
				// AttackLose and DefenseLose need no copying, because they are computed from the
				// copied counts and wins.
				dest.IsExist = IsExist;
				dest.IsValidClass = IsValidClass;
				dest.LeagueName = LeagueName;
				dest.StartTime = StartTime;
				dest.EndTime = EndTime;
				dest.ClassId = ClassId;
				dest.Rank = Rank;
				dest.AttackCount = AttackCount;
				dest.AttackWin = AttackWin;
				dest.DefenseCount = DefenseCount;
				dest.DefenseWin = DefenseWin;
			}
		}

		/// <summary>
		/// 連盟戦歴代情報クラス
		/// </summary>
		public class GeneralData
		{
			/// <summary>
			/// 攻撃勝利数合計
			/// </summary>
			public int TotalAttackWin { get; private set; }

			/// <summary>
			/// 攻撃勝率
			/// </summary>
			public int AttackWinRate { get; private set; }

			/// <summary>
			/// 防衛勝利数合計
			/// </summary>
			public int TotalDefenseWin { get; private set; }

			/// <summary>
			/// 防衛勝率
			/// </summary>
			public int DefenseWinRate { get; private set; }

			/// <summary>
			/// 最高クラス
			/// </summary>
			public int MaxClassId { get; private set; }

			/// <summary>
			/// 最高クラスランキング
			/// </summary>
			public int MaxRank { get; private set; }

			/// <summary>
			/// 最高トロフィー
			/// </summary>
			public int MaxTrophy { get; private set; }

			/// <summary>
			/// 最高攻撃勝利数
			/// </summary>
			public int MaxAttackWin { get; private set; }

			/// <summary>
			/// 最高攻撃連勝数
			/// </summary>
			public int MaxAttackWinStreak { get; private set; }

			/// <summary>
			/// 最高防衛勝利数
			/// </summary>
			public int MaxDefenseWin { get; private set; }

			/// <summary>
			/// 最高防衛連勝数
			/// </summary>
			public int MaxDefenseWinStreak { get; private set; }

			/// <summary>
			/// 最終シーズンID
			/// </summary>
			public int LastSeasonId { get; private set; }

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="refValue">各値の取得先</param>
			public GeneralData(REM_STRUCT_integration_history refValue)
			{
				// The total attack and defense counts are not stored; they are used only to
				// compute the win rates below.
				TotalAttackWin = refValue.total_attack_win;
				AttackWinRate = 0;
				// Each rate starts at 0 and is computed only for a positive count, which avoids
				// dividing by zero when no attacks were made.
				if (refValue.total_attack_count > 0)
				{
					// Integer division truncates to a whole percent: 7 wins out of 9 attacks gives
					// 700 / 9 = 77.
					AttackWinRate = (refValue.total_attack_win * 100) / refValue.total_attack_count;
				}
				TotalDefenseWin = refValue.total_defense_win;
				DefenseWinRate = 0;
				if (refValue.total_defense_count > 0)
				{
					// Follows the same rule as the attack rate: 3 wins out of 4 defenses gives 300
					// / 4 = 75, and zero defenses give 0.
					DefenseWinRate = (refValue.total_defense_win * 100) / refValue.total_defense_count;
				}
				MaxClassId = refValue.max_class_id;
				MaxRank = refValue.max_rank;
				MaxTrophy = refValue.max_trophy;
				MaxAttackWin = refValue.max_attack_win;
				MaxAttackWinStreak = refValue.max_attack_win_streak;
				MaxDefenseWin = refValue.max_defense_win;
				MaxDefenseWinStreak = refValue.max_defense_win_streak;
				LastSeasonId = refValue.last_season_id;
			}

			/// <summary>
			/// コピーコンストラクタ
			/// </summary>
			/// <param name="refValue">コピー元</param>
			public GeneralData(GeneralData refValue)
			{
				// Copies the stored rates instead of recomputing them, because the total counts
				// were not kept.
				TotalAttackWin = refValue.TotalAttackWin;
				AttackWinRate = refValue.AttackWinRate;
				TotalDefenseWin = refValue.TotalDefenseWin;
				DefenseWinRate = refValue.DefenseWinRate;
				MaxClassId = refValue.MaxClassId;
				MaxRank = refValue.MaxRank;
				MaxTrophy = refValue.MaxTrophy;
				MaxAttackWin = refValue.MaxAttackWin;
				MaxAttackWinStreak = refValue.MaxAttackWinStreak;
				MaxDefenseWin = refValue.MaxDefenseWin;
				MaxDefenseWinStreak = refValue.MaxDefenseWinStreak;
				LastSeasonId = refValue.LastSeasonId;
			}

			/// <summary>
			/// 各値をコピーする
			/// </summary>
			/// <param name="dest">コピー先</param>
			public void CopyTo(GeneralData dest)
			{
				// Overwrites every field of dest, including the precomputed rates.
				dest.TotalAttackWin = TotalAttackWin;
				dest.AttackWinRate = AttackWinRate;
				dest.TotalDefenseWin = TotalDefenseWin;
				dest.DefenseWinRate = DefenseWinRate;
				dest.MaxClassId = MaxClassId;
				dest.MaxRank = MaxRank;
				dest.MaxTrophy = MaxTrophy;
				dest.MaxAttackWin = MaxAttackWin;
				dest.MaxAttackWinStreak = MaxAttackWinStreak;
				dest.MaxDefenseWin = MaxDefenseWin;
				dest.MaxDefenseWinStreak = MaxDefenseWinStreak;
				dest.LastSeasonId = LastSeasonId;
			}
		}
	}
}
