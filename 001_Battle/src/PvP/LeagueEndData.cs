/*
 * Turns the server's end-of-ranking payload into read-only objects. LeagueEndData splits it into a
 * season record, next-class data and rewards, and builds each part only when its section is
 * present. RecordData copies the result counters, converts the start and end times from Unix time
 * and derives loss counts from totals and wins. RewardData builds the class and league reward item
 * lists from drop items. Every property has a private setter, so values are fixed once
 * construction finishes.
 */
namespace PvP
{
	public class LeagueEndData
	{
		private RecordData _recordData;
		private LiftPriceData _liftPriceData;
		private RewardData _rewardData;

		/// <summary>
		/// A null data, or a missing section within it, leaves the matching property null, so
		/// callers must null-check recordData, liftPriceData and rewardData separately; the three
		/// sections are built independently of one another.
		/// </summary>
		public LeagueEndData(REM_DATA_ranking_end_data data)
		{
			// Every section starts as null, and only the branches below replace it.
			recordData = null;
			liftPriceData = null;
			rewardData = null;

			if(data != null) {
				if(data.result_data != null) {
					recordData = new RecordData(data.result_data);
				}

				if(data.next_ranking_data != null) {
					liftPriceData = new LiftPriceData(data.next_ranking_data);
				}

				if(data.reward_data != null) {
					rewardData = new RewardData(data.reward_data);
				}
			}
		}

		public RecordData recordData {
			get { return _recordData;  }
			private set { _recordData = value; }
		}
	
		public LiftPriceData liftPriceData {
			get { return _liftPriceData;  }
			private set { _liftPriceData = value; }
		}

		public RewardData rewardData {
			get { return _rewardData;  }
			private set { _rewardData = value; }
		}

		/// <summary>
		/// Holds one ranking period's results, with counts copied as sent and no range checks, so a
		/// loss count comes out negative if the wins exceed the total.
		/// </summary>
		public class RecordData
		{
			private int _classId;
			private int _classRank;
			private int _attackCount;
			private int _attackWinCount;
			private int _defenseCount;
			private int _defenseWinCount;
			private int _trophy;
			private System.DateTime _startDate;
			private System.DateTime _endDate;

			public RecordData(REM_STRUCT_result_data data)
			{
				classId = data.class_id;
				classRank = data.class_rank;
				attackCount = data.attack_count;
				attackWinCount = data.attack_win;
				defenseCount = data.defense_count;
				defenseWinCount = data.defense_win;
				trophy = data.trophy;
				// start_date and end_date arrive as Unix timestamps and are turned into DateTime
				// values by Common.UnixTime.FromUnixTime.
				startDate = Common.UnixTime.FromUnixTime(data.start_date);
				endDate = Common.UnixTime.FromUnixTime(data.end_date);
			}

			public int classId {
				get { return _classId;  }
				private set { _classId = value; }
			}
	
			public int classRank {
				get { return _classRank;  }
				private set { _classRank = value; }
			}

			public int attackCount {
				get { return _attackCount;  }
				private set { _attackCount = value; }
			}
	
			public int attackWinCount {
				get { return _attackWinCount;  }
				private set { _attackWinCount = value; }
			}

			/// <summary>
			/// Computed on each read instead of stored: for example, 12 attacks with 9 wins gives 3
			/// losses.
			/// </summary>
			public int attackLoseCount
			{
				get { return attackCount - attackWinCount; }
			}

			public int defenseCount{
				get { return _defenseCount;  }
				private set { _defenseCount = value; }
			}
	
			public int defenseWinCount {
				get { return _defenseWinCount;  }
				private set { _defenseWinCount = value; }
			}

			/// <summary>
			/// Uses the same subtraction as attackLoseCount, so a defenseCount of 5 with a
			/// defenseWinCount of 5 gives 0.
			/// </summary>
			public int defenseLoseCount
			{
				get { return defenseCount - defenseWinCount; }
			}
	
			public int trophy {
				get { return _trophy;  }
				private set { _trophy = value; }
			}
	
			public System.DateTime startDate {
				get { return _startDate;  }
				private set { _startDate = value; }
			}
	
			public System.DateTime endDate {
				get { return _endDate;  }
				private set { _endDate = value; }
			}
		}

		public class LiftPriceData
		{
			private int _nextClassId;
			private int _liftPriceInfo;

			public LiftPriceData(REM_STRUCT_next_ranking_data data)
			{
				nextClassId = data.next_class_id;
				liftPriceInfo = data.lift_price_info;
			}

			public int nextClassId {
				get { return _nextClassId;  }
				private set { _nextClassId = value; }
			}
	
			public int liftPriceInfo {
				get { return _liftPriceInfo;  }
				private set { _liftPriceInfo = value; }
			}
		}

		/// <summary>
		/// Unlike the outer class, this reads class_reward and league_reward with no null checks,
		/// so both must be present whenever reward_data is.
		/// </summary>
		public class RewardData
		{
			private ClassRewardData _classReward;
			private LeagueRewardData _leagueReward;

			public RewardData(REM_STRUCT_reward_data data)
			{
				classReward = new ClassRewardData(data.class_reward);
				leagueReward = new LeagueRewardData(data.league_reward);
			}

			public ClassRewardData classReward
			{
				get { return _classReward;  }
				private set { _classReward = value; }
			}

			public LeagueRewardData leagueReward {
				get { return _leagueReward;  }
				private set { _leagueReward = value; }
			}

			/// <summary>
			/// A single reward entry of type, id and amount; the drop-item constructor forwards to
			/// the int constructor, so both paths set the fields the same way.
			/// </summary>
			public class Item
			{
				private int _type;
				private int _id;
				private int _amount;

				public Item(REM_STRUCT_drop_item data)
					: this(data.type, data.id, data.amount)
				{
				}
				
				public Item(int type, int id, int amount)
				{
					this.type = type;
					this.id = id;
					this.amount = amount;
				}

				public int type {
					get { return _type;  }
					private set { _type = value; }
				}
		
				public int id {
					get { return _id;  }
					private set { _id = value; }
				}
		
				public int amount {
					get { return _amount;  }
					private set { _amount = value; }
				}
			}
			
			public class ClassRewardData
			{
				private int _classId;
				private int _classRank;
				private Item[] _itemList;

				public ClassRewardData(REM_STRUCT_class_reward data)
				{
					classId = data.class_id;
					classRank = data.class_rank;

					// The array is sized to the incoming reward count and filled in the same
					// order, so an empty reward list gives a zero-length array rather than null.
					itemList = new Item[data.reward.reward.Count];
					for(var i = 0; i < data.reward.reward.Count; ++i) {
						itemList[i] = new Item(data.reward.reward[i]);
					}
				}

				public int classId {
					get { return _classId;  }
					private set { _classId = value; }
				}
		
				public int classRank {
					get { return _classRank;  }
					private set { _classRank = value; }
				}

				public Item[] itemList
				{
					get { return _itemList;  }
					private set { _itemList = value; }
				}
			}

			public class LeagueRewardData
			{
				private int _classId;
				private int _reason;
				private Item[] _itemList;

				public LeagueRewardData(REM_STRUCT_league_reward data)
				{
					classId = data.class_id;
					reason = data.reason;
					// Built the same way as the list in ClassRewardData; reason is kept as the raw
					// int from the server.
					itemList = new Item[data.reward.reward.Count];
					for(var i = 0; i < data.reward.reward.Count; ++i) {
						itemList[i] = new Item(data.reward.reward[i]);
					}
				}

				public int classId {
					get { return _classId;  }
					private set { _classId = value; }
				}
		
				public int reason {
					get { return _reason;  }
					private set { _reason = value; }
				}

				public Item[] itemList
				{
					get { return _itemList;  }
					private set { _itemList = value; }
				}
			}
		}
	}
}
