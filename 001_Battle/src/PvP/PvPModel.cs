/*
 * Holds read-only PvP models built from REM_DATA records: tournament event info, a defense battle
 * tally and the result of a successful break attack. Every property has a private setter, so only
 * the constructors set the values. EventInfo's CopyTo can set them too, because as a member of the
 * same class it can write another instance's private setters. EventInfo's constructor also adjusts
 * the raw phase with a flag and converts its dates from Unix times.
 */
using System;

// 大会情報
namespace PvP
{
    public class EventInfo
    {
        /// <summary>
        /// 大会フェーズ
        /// </summary>
        [Serializable]
        public enum Status
        {
            /// <summary>
            /// 大会情報取得前
            /// </summary>
            NONE,
            /// <summary>
            /// 集計中
            /// </summary>
            AGGREGATE,
            /// <summary>
            /// 準備期間
            /// </summary>
            STANDBY,
            /// <summary>
            /// リーグ選出中
            /// </summary>
            REGISTER_LEAGUE,
            /// <summary>
            /// リーグ開催待ち
            /// </summary>
            WAITING_OPEN_LEAGUE,
            /// <summary>
            /// 大会（初日以降）
            /// </summary>
            ACTIVE_BATTLE,
        };

        #region プロパティ
        private string _title;
        private string _explanation;
        private int _seasonId;
        private int _classId;
        private int _missionId;
        private Status _status;
        private DateTime _startDate;
        private DateTime _openDate;
        private DateTime _endDate;
        private int _bannerAtlasLabel;
        private string _bannerSpriteName;

        public string title { get { return _title; } private set { _title = value; } }
        public string explanation { get { return _explanation; } private set { _explanation = value; } }
        public int seasonId { get { return _seasonId; } private set { _seasonId = value; } }
        public int classId { get { return _classId; } private set { _classId = value; } }
        public int missionId { get { return _missionId; } private set { _missionId = value; } }
        public Status status { get { return _status; } private set { _status = value; } }
        public DateTime startDate { get { return _startDate; } private set { _startDate = value; } }
        public DateTime openDate { get { return _openDate; } private set { _openDate = value; } }
        public DateTime endDate { get { return _endDate; } private set { _endDate = value; } }
        public int bannerAtlasLabel { get { return _bannerAtlasLabel; } private set { _bannerAtlasLabel = value; } }
        public string bannerSpriteName { get { return _bannerSpriteName; } private set { _bannerSpriteName = value; } }
        #endregion
        /// <summary>
        /// Only the class itself can call this constructor: ids start at 1, strings stay null,
        /// status stays NONE and dates stay DateTime.MinValue.
        /// </summary>
        private EventInfo()
        {
            seasonId = 1;
            classId = 1;
            missionId = 1;
        }

        public EventInfo(REM_DATA_pvp_event_info Data)
        {
            // The title is not taken from the record and starts empty.
            title        = "";
            explanation  = Data.explanation;
            seasonId     = Data.season_id;
            classId      = Data.class_id;
            missionId    = Data.mission_id;
            // The raw phase number is cast straight to Status, in declaration order from NONE 0 to
            // ACTIVE_BATTLE 5; a number outside that range is kept as an unnamed value without any
            // error.
            status       = (Status)Data.preparatory_phase;
            // A non-zero set_flg moves two phases forward by one step: STANDBY becomes
            // WAITING_OPEN_LEAGUE and REGISTER_LEAGUE becomes ACTIVE_BATTLE, so phase 2 with
            // set_flg 1 ends as 4. Other phases keep their value.
            if (0 != Data.set_flg)
            {
                if (status == Status.STANDBY)
                {
                    status = Status.WAITING_OPEN_LEAGUE;
                }
                else if (status == Status.REGISTER_LEAGUE)
                {
                    status = Status.ACTIVE_BATTLE;
                }
            }
            // Each date is converted from Unix time by Common.UnixTime.FromUnixTime.
            startDate    = Common.UnixTime.FromUnixTime(Data.start_date);
            openDate     = Common.UnixTime.FromUnixTime(Data.open_date);
            endDate      = Common.UnixTime.FromUnixTime(Data.end_date);
            bannerAtlasLabel = Data.bannerAtlasLabel;
            bannerSpriteName = Data.bannerSpriteName;
        }

		// コピーコンストラクタ
		public EventInfo(EventInfo right)
		{
			// Copies all eleven fields; the new object shares the string references, which causes
			// no problem because strings are immutable.
			title = right.title;
			explanation = right.explanation;
			seasonId = right.seasonId;
			classId = right.classId;
			missionId = right.missionId;
			status = right.status;
			startDate = right.startDate;
			openDate = right.openDate;
			endDate = right.endDate;
			bannerAtlasLabel = right.bannerAtlasLabel;
			bannerSpriteName = right.bannerSpriteName;
		}

		public void CopyTo(EventInfo right)
		{
			// Copies in the opposite direction, overwriting every field of right with this
			// object's values.
			right.title = title;
			right.explanation = explanation;
			right.seasonId = seasonId;
			right.classId = classId;
			right.missionId = missionId;
			right.status = status;
			right.startDate = startDate;
			right.openDate = openDate;
			right.endDate = endDate;
			right.bannerAtlasLabel = bannerAtlasLabel;
			right.bannerSpriteName = bannerSpriteName;
		}
	}
}

// 防衛戦 対戦ログ
namespace PvP
{
    public class DefenseBattleLogData
    {
        #region プロパティ
        private int _offensiveWins;
        private int _offensiveLoses;
        private int _trophyChangeValue;

        public int offensiveWins { get { return _offensiveWins; } private set { _offensiveWins = value; } }
        public int offensiveLoses { get { return _offensiveLoses; } private set { _offensiveLoses = value; } }
        public int trophyChangeValue { get { return _trophyChangeValue; } private set { _trophyChangeValue = value; } }
        #endregion

        public DefenseBattleLogData(REM_DATA_log_data Data)
        {
            // Losses are derived: with defense_num 10 and defense_win 7, wins are 7 and loses are
            // 3.
            offensiveWins = Data.defense_win;
            offensiveLoses = Data.defense_num - Data.defense_win;
            trophyChangeValue = Data.trophy_change;
        }
    }
}

// 突破成功時の情報
namespace PvP
{
    public class BreakAttackInfoData
    {
        #region プロパティ
        private int _enemyClassId;
        private string _enemyName;
        private int _trophyBefore;
        private int _trophyAfter;

        public int enemyClassId { get { return _enemyClassId; } private set { _enemyClassId = value; } }
        public string enemyName { get { return _enemyName; } private set { _enemyName = value; } }
        public int trophyBefore { get { return _trophyBefore; } private set { _trophyBefore = value; } }
        public int trophyAfter { get { return _trophyAfter; } private set { _trophyAfter = value; } }
        #endregion

        public BreakAttackInfoData(REM_DATA_break_info models)
        {
            // Plain field copies; no trophy difference is computed here.
            enemyClassId = models.enemy_class_id;
            enemyName = models.enemy_name;
            trophyBefore = models.trophy_before;
            trophyAfter = models.trophy_after;
        }
    }
}
