/*
 * Holds battle-wide constants and enums: phase identifiers grouped into hex ranges, board and
 * register sizes, wave results, and team ids with int mirrors. The combo correction methods turn a
 * 1-based adjust index into a clamped table index. They then read a correction value from
 * g_db.BattleAdjustmentParam, choosing the array row by team and by the current battle mode
 * through UserParamId and CpuParamId.
 */
using UnityEngine;

namespace Battle
{
	public static class Infomation
	{
		[System.Serializable]
		public enum PhaseID
		{
			NONE				= 0,
			/// <summary>
			/// Values group by high byte: the mission members sit at 0x1xx, wave at 0x2xx, turn at
			/// 0x3xx and multiplayer at 0x4xx. Implicit members count up from the previous explicit
			/// one, so CONFIRM_STATE1 is 0x301, CONTINUE is 0x102 and INPUT through CONFIRM_STATE2
			/// run 0x302 to 0x308.
			/// </summary>
			START_MISSION		= 0x100,
			START_WAVE			= 0x200,
			START_TURN			= 0x300,
			CONFIRM_STATE1		,
			END_TURN			= 0x300 + 9,
			END_WAVE			= 0x200 + 1,
			CLEAR_MISSION		= 0x100 + 3,
			CONFIRM_CONTINUE	= 0x100 + 1,
			CONTINUE			,
			FAILED_MISSION		= 0x100 + 4,
			TUTORIAL_FAILED		= 0x60,

			INPUT				= 0x300 + 2,
			SKILL				,
			SKILL_END_CONFIRM_STATE,
			MOVE				,
			ATTACK				,
			SHOW_ATTACK_RESULT	,
			CONFIRM_STATE2		,
            MOVE_WAVE           = 0x200 + 2,
			//マルチプレイ関連の処理
			MULTI_STARTUP						= 0x400,			//マルチの初期化
			MULTI_CONFIRM						,
			/// <summary>
			/// Each multiplayer sub-block starts on a 0x10 boundary (0x410, 0x420, 0x430), while
			/// MULTI_CONFIRM follows MULTI_STARTUP as 0x401.
			/// </summary>
			MULTI_PLAYER_TURN_START				= 0x400+0x10,
			MULTI_PLAYER_INPUT					,					//入力
			MULTI_OTHER_INPUT_SYNC				,					//他のプレイヤーの入力を反映
			MULTI_PLAYER_TURN_END				,					//終了

			MULTI_START_RECONNECT				= 0x400+0x20,		//再接続開始リクエスト
			MULTI_RECONNECT						,					//再接続
			MULTI_WAIT_OTHER_RECONNECT			,					//他プレイヤーの再接続完了を待つ

			MULTI_CONFIRM_CONTINUE				= 0x400+0x30
		}

		public const int LAYOUT_WIDTH		= 8;
		public const int LAYOUT_HEIGHT		= 4;

		public const int GRID_LAYOUT_WIDTH  = 10;
		public const int GRID_LAYOUT_HEIGHT = 6;

		public const int NONE_REGISTER = -1;

		public const int REGISTER_1 = 0;
		public const int REGISTER_2 = 1;
		public const int REGISTER_3 = 2;
		public const int REGISTER_4 = 3;

		public const int MAX_ACTIVE_UNITS = 4;
		public const int MAX_REGISTER = 6;

		public enum WAVE_RESULT {
			INIT	= 0,
			PLAYER_WIN,
			PLAYER_LOSE
		}

        //チーム間によるオブジェクトの識別、設定のアクセスを直観的にわかりやすくする
        public enum TeamID
        {
            /// <summary>
            /// NONE is -1, so USER, CPU, STAGE and TERRAIN take 0 to 3.
            /// </summary>
            NONE = -1,
            USER,
            CPU,
            STAGE,
            TERRAIN,
        }

        /// <summary>
        /// Int copies of TeamID for places that need an int constant; NONE stays -1 here too.
        /// </summary>
        public static class TeamIndex
        {
            public const int NONE       = (int)TeamID.NONE;
            public const int USER       = (int)TeamID.USER;
            public const int CPU        = (int)TeamID.CPU;
            public const int STAGE      = (int)TeamID.STAGE;
            public const int TERRAIN    = (int)TeamID.TERRAIN;
        }


		//==================================================

		public static int CalculateComboCorrection( TeamID a_eCamp, int a_nAdjustIndex )
		{
			// The adjust index is 1-based, so 1 maps to table index 0.
			int nIndex = a_nAdjustIndex - 1;

			return CalculateComboCorrectionByIndex( a_eCamp, nIndex );
		}

		public static int CalculateComboCorrectionByIndex( TeamID a_eCamp, int a_nIndex )
		{
			// Upper bound for the index, read as a single int from the adjustment table.
			int nParamSize      = g_db.BattleAdjustmentParam.get_intValue( 37 );

			if( a_nIndex < 0 )			a_nIndex = 0;
			// The lower clamp runs first, then the upper one. For example, with size 5, index -2
			// becomes 0 and index 9 becomes 4.
			if( a_nIndex >= nParamSize )a_nIndex = nParamSize - 1;		///< MEMO: サイズオーバー回避

            // Teams other than USER and CPU skip the lookup and return 100.
            int nCorrection = 100;
            switch( a_eCamp )
            {
            case TeamID.USER:
				nCorrection = g_db.BattleAdjustmentParam.get_intArrayValue( UserParamId, a_nIndex );
				break;

			case TeamID.CPU:
                nCorrection = g_db.BattleAdjustmentParam.get_intArrayValue( CpuParamId, a_nIndex );
                break;
            }
            return nCorrection;
		}

        public static int UserParamId
        {
            get
            {
                // Picks the int-array row by battle mode: multiplayer, any of the three PvP modes,
                // or everything else. CpuParamId mirrors this with the next id in each case.
                switch (global::BattleDataInfo.InitBattleDataInfo.battleMode)
                {
                    case Battle.Mode.MULTI:
                        return 41;

                    case Battle.Mode.PVP:
                    case Battle.Mode.PVP_TEST_PLAY:
                    case Battle.Mode.PVP_REPLAY:
                        return 43;

                    default:
                        return 39;
                }
            }
        }


        public static int CpuParamId
        {
            get
            {
                switch (global::BattleDataInfo.InitBattleDataInfo.battleMode)
                {
                    case Battle.Mode.MULTI:
                        return 42;

                    case Battle.Mode.PVP:
                    case Battle.Mode.PVP_TEST_PLAY:
                    case Battle.Mode.PVP_REPLAY:
                        return 44;

                    default:
                        return 40;
                }
            }
        }
	}
}
