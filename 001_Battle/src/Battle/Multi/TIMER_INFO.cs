/*
 * Exposes the multiplayer sync wait times stored in g_db.BattleMultiTimerParam, grouped as local
 * waits and server waits. The four LOCAL_WAIT properties query the receive-side local table on
 * every read, so table changes show up immediately. SEND and RECIEVE hold the same nine sync
 * indices, read through the send-side and receive-side local getters respectively, while
 * SERVER_WAIT reads int counts by SERVER_TABLE_INFO indices. Fields in these three nested classes
 * are static readonly, filled once before the class's first field is read, so g_db must be loaded
 * by then and later table changes are not seen.
 */
namespace Battle.Multi
{
	class TIMER_INFO
	{
		public class LOCAL_WAIT
		{
			/// <summary>
			/// Compile-time constant not taken from the table; code compiled against it embeds 30.
			/// </summary>
			public const float DEFAULT				= 30f;
			/// <summary>
			/// Same getter as RECIEVE but a different index from RECIEVE.CURRENT_PLAYER_INPUT, and
			/// evaluated anew on each access.
			/// </summary>
			public static float CURRENT_PLAYER_INPUT{ get{ return g_db.BattleMultiTimerParam.get_recieveLocalTimeCount(LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerInputCurrent); }}
			public static float NON_CURRENT_PLAYER_INPUT{ get{ return g_db.BattleMultiTimerParam.get_recieveLocalTimeCount(LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerInputWait); }}
			public static float CURRENT_PLAYER_AUTO		{ get{ return g_db.BattleMultiTimerParam.get_recieveLocalTimeCount(LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerInputAutoRun  ); }}
			public static float NON_CURRENT_PLAYER_AUTO	{ get{ return g_db.BattleMultiTimerParam.get_recieveLocalTimeCount(LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerInputAutoRunWait); }}

			/// <summary>
			/// Values are captured once; if a lookup throws during that initialization, the runtime
			/// raises TypeInitializationException and the whole class stays unusable.
			/// </summary>
			public class SEND
			{
				public static readonly float SYNC_MISSION_START		  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeMissionStart       );
				public static readonly float SYNC_STARTUP				  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeBtlPlayerInit      );
				public static readonly float SYNC_FINISHED			  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeMissionEnd         );
				public static readonly float SYNC_CURRENT_TURN_START = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimePhaseStart         );
				public static readonly float CURRENT_PLAYER_INPUT	  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerInput        );
				public static readonly float SYNC_SKILL_START			  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeBtlSkillStart      );
				public static readonly float SYNC_SKILL_END			  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeBtlSkillEnd        );
				public static readonly float SYNC_CONTINUE_START	  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerContinueStart);
				public static readonly float SYNC_CONTINUE_END		  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerContinueEnd  );

				/// <summary>
				/// Routes every SEND field to the send-side local getter, which is the only
				/// difference from RECIEVE.
				/// </summary>
				private static float GetTimeCount( LOCAL_TABLE_INFO._Index index)
				{
					return g_db.BattleMultiTimerParam.get_sendLocalTimeCount( index );
				}
			}

			public class RECIEVE
			{
				/// <summary>
				/// Same names and indices as SEND, read from the receive-side getter instead.
				/// </summary>
				public static readonly float SYNC_MISSION_START		  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeMissionStart       );
				public static readonly float SYNC_STARTUP				  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeBtlPlayerInit      );
				public static readonly float SYNC_FINISHED			  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeMissionEnd         );
				public static readonly float SYNC_CURRENT_TURN_START = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimePhaseStart         );
				public static readonly float CURRENT_PLAYER_INPUT	  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerInput        );
				public static readonly float SYNC_SKILL_START			  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeBtlSkillStart      );
				public static readonly float SYNC_SKILL_END			  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimeBtlSkillEnd        );
				public static readonly float SYNC_CONTINUE_START	  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerContinueStart);
				public static readonly float SYNC_CONTINUE_END		  = GetTimeCount( LOCAL_TABLE_INFO._Index.SyncMultiTimePlayerContinueEnd  );

				private static float GetTimeCount( LOCAL_TABLE_INFO._Index index)
				{
					return g_db.BattleMultiTimerParam.get_recieveLocalTimeCount( index );
				}
			}
		}

		/// <summary>
		/// Integer counts from the server table, indexed by SERVER_TABLE_INFO rather than
		/// LOCAL_TABLE_INFO, though the index names match the local ones.
		/// </summary>
		public class SERVER_WAIT
		{
			/// <summary>
			/// Constant 30 kept apart from the table, like LOCAL_WAIT.DEFAULT but as an int.
			/// </summary>
			public const int DEFAULT = 30;

			public static readonly int SYNC_MISSION_START        = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimeMissionStart );
			public static readonly int SYNC_STARTUP              = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimeBtlPlayerInit );
			public static readonly int SYNC_FINISHED             = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimeMissionEnd );
			public static readonly int SYNC_CURRENT_TURN_START   = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimePhaseStart );
			public static readonly int CURRENT_PLAYER_INPUT      = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimePlayerInput );
			public static readonly int SYNC_SKILL_START          = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimeBtlSkillStart );
			public static readonly int SYNC_SKILL_END            = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimeBtlSkillEnd );
			public static readonly int SYNC_CONTINUE_START       = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimePlayerContinueStart );
			public static readonly int SYNC_CONTINUE_END         = GetTableValue( SERVER_TABLE_INFO._Index.SyncMultiTimePlayerContinueEnd );

			private static int GetTableValue( SERVER_TABLE_INFO._Index index)
			{
				return g_db.BattleMultiTimerParam.get_serverTimeCount(index);
			}
		}
	}
}
