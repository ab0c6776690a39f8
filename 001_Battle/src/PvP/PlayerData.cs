using System;
using Common;

namespace PvP
{
	/// <summary>
	/// PVPの自身のデータ
	/// </summary>
	public class PlayerData
	{
		/// <summary>
		/// リフト価格
		/// </summary>
		public enum LiftPrice
		{
			/// <summary>
			/// Values follow the server's integer codes, 0 through 3, in this order.
			/// </summary>
			NONE = 0,		//!< なし
			RESIDUAL,		//!< 居残り
			PROMOTION,		//!< 昇格
			DEMOTION,		//!< 降格
		}

		/// <summary>
		/// トロフィー数
		/// </summary>
		public int Trophy { get; set; }

		/// <summary>
		/// リフト価格
		/// </summary>
		public LiftPrice Lift { get; private set; }

		/// <summary>
		/// 試練受けた回数
		/// </summary>
		public int AttackNum { get; set; }

		/// <summary>
		/// 試練受けられる限界数
		/// </summary>
		public int AttackMax { get; private set; }

		/// <summary>
		/// 前回試練受けた日
		/// </summary>
		public DateTime LastAttackTime { get; private set; }

		/// <summary>
		/// 名前
		/// </summary>
		public string UserName { get { return TBsingletonMonoBehaviour<UserInfo>.Instance.GetUserName(); } }

		/// <summary>
		/// 主力ユニットのID
		/// </summary>
		public int LeaderUnitId { get { return UnitDataInfo.GetDataUnitId(DeckUnits[0]); } }

		/// <summary>
		/// デッキ情報
		/// </summary>
		public int[] DeckUnits { get { var deckIndex = TBsingletonMonoBehaviour<UserInfo>.Instance.GetPrimaryDeck() + 1; return TBsingletonMonoBehaviour<UserInfo>.Instance.GetDeckData(deckIndex).unitIdArray; } }

		/// <summary>
		/// 現在の試練可能回数
		/// </summary>
		public int CurrentAttackNum
		{
			get
			{
				int num = AttackNum;
				//最大回数
				int max = AttackMax;
				// At the limit no time-based refill is computed.
				if (max == num)
					return max;

				//現在時
				System.DateTime now = UnixTime.NowServerOffetDateTime();
				// Elapsed time is measured from the last attack using the server-offset clock, not
				// the device clock.
				System.TimeSpan subTime = now.Subtract(LastAttackTime);

				// 回復時間(秒)
				int SECOND_RECOVERY = g_db.CommonKeyValue.get_value_int(49);

				// Only whole recovery periods count. Example: with 600 seconds per ticket and 1500
				// seconds elapsed, 1500 / 600 = 2 tickets are added.
				int subSec = (int)(subTime.TotalSeconds);
				int TicketSubed = subSec / (SECOND_RECOVERY);//時間差から回復回数
				int TicketNow;
				// A negative or short elapsed time gives 0 or less, and the stored count is
				// returned unchanged.
				if (0 < TicketSubed)
					TicketNow = Math.Min(num + TicketSubed, max);
				else
					TicketNow = num;

				return TicketNow;
			}
		}

		private PlayerData()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">プレイヤー情報受信データ</param>
		public PlayerData(REM_DATA_pvp_user_info data)
		{
			Trophy = data.trophy;
			// The integer is cast straight to the enum, so an undefined code is kept as is.
			Lift = (LiftPrice)data.lift_price_info;
			AttackNum = data.attack_num;
			AttackMax = data.attack_max;
			// Converted from Unix time and used as the base for the refill calculation.
			LastAttackTime = UnixTime.FromUnixTime(data.last_attack_time);
		}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		/// <param name="refValue">コピー元</param>
		public PlayerData(PlayerData refValue)
		{
			Trophy = refValue.Trophy;
			Lift = refValue.Lift;
			AttackNum = refValue.AttackNum;
			AttackMax = refValue.AttackMax;
			LastAttackTime = refValue.LastAttackTime;
		}

		/// <summary>
		/// データをコピーする
		/// </summary>
		/// <param name="dest">コピー先</param>
		public void CopyTo(PlayerData dest)
		{
			dest.Trophy = Trophy;
			dest.Lift = Lift;
			dest.AttackNum = AttackNum;
			dest.AttackMax = AttackMax;
			dest.LastAttackTime = LastAttackTime;
		}
	}
}
