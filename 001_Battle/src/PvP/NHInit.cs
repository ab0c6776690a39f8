/*
 * Wraps the PvP init endpoint, whose response bundles event info, the player's PvP info, the
 * end-of-ranking summary, the defence battle log, league history, break-attack info and raw
 * constitution data. Unlike the other handlers here, it offers only SetupRequest, which builds the
 * handler but neither registers nor starts it. The caller must therefore pass it to NetworkManager
 * itself. Success parses the JSON and sends a ResultData to the stored callback, and Failed sends
 * null.
 */
using System;
using LitJson;
using UnityEngine;

namespace PvP
{
	class NHInit : NetworkManager.Handler
	{
		System.Action<ResultData> _resultAction;

		private NHInit(MonoBehaviour target, Action<ResultData> resultAction)
		{
			client = new  WWWClient(target,
			                "main/pvp/init");
			method = Success;
			failed = Failed;

			_resultAction = resultAction;
		}
		
		public static NetworkManager.Handler SetupRequest(MonoBehaviour target, Action<ResultData> resultAction)
		{
			return new NHInit(target, resultAction);
		}
		
		private REM_RENLANO_Base Success(string jsonString)
		{
			var result = new REM_RENLANO_main_pvp_init();
			result.Init(jsonString);

			_resultAction(new ResultData(result));

			return result;
		}
		
		private void Failed()
		{
			_resultAction(null);
		}

		/// <summary>
		/// Each section is wrapped only when the response contains it, so on success any property
		/// except constitutionData can be null. constitutionData is assigned directly with no null
		/// check, so it holds whatever the response field holds.
		/// </summary>
		public class ResultData : NetworkManager.ResultData
		{
			private EventInfo _eventInfo;
			private PlayerData _playerData;
			private DefenseBattleLogData _defenseLogData;
			private BreakAttackInfoData _breakAttackInfoData;
			private LeagueRecordData _leagueRecordData;
			private LeagueEndData _leagueEndData;
			private JsonData _constitutionData;

			public ResultData(REM_RENLANO_main_pvp_init result)
				: base(result)
			{
				if(result.pvp_event_info != null) {
					eventInfo = new EventInfo(result.pvp_event_info);
				}
				
				if(result.pvp_user_info != null) {
					playerData = new PlayerData(result.pvp_user_info);
				}
				
				// leagueEndData is cleared explicitly and replaced only when ranking_end_data is
				// present.
				leagueEndData = null;
				if(result.ranking_end_data != null) {
					leagueEndData = new LeagueEndData(result.ranking_end_data);
				}

				if(result.log_data != null) {
					defenseLogData = new DefenseBattleLogData(result.log_data);
				}
				
				if(result.history_data != null) {
					leagueRecordData = new LeagueRecordData(result.history_data);
				}

				if(result.break_info != null) {
					breakAttackInfoData = new BreakAttackInfoData(result.break_info);
				}

				constitutionData = result.constitution_data;
			}

			public EventInfo eventInfo {
				get { return _eventInfo;  }
				private set { _eventInfo = value; }
			}
		
			public PlayerData playerData {
				get { return _playerData;  }
				private set { _playerData = value; }
			}

			public DefenseBattleLogData defenseLogData {
				get { return _defenseLogData;  }
				private set { _defenseLogData = value; }
			}

			public BreakAttackInfoData breakAttackInfoData {
				get { return _breakAttackInfoData;  }
				private set { _breakAttackInfoData = value; }
			}

			public LeagueRecordData leagueRecordData {
				get { return _leagueRecordData;  }
				private set { _leagueRecordData = value; }
			}
	
			public LeagueEndData leagueEndData {
				get { return _leagueEndData;  }
				private set { _leagueEndData = value; }
			}

			public JsonData constitutionData {
				get { return _constitutionData;  }
				private set { _constitutionData = value; }
			}
		}
	}
}
