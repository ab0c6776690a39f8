/*
 * Asks the rematch endpoint for a new PvP opponent, using the same register, start and poll steps
 * as the first match request. The coroutine waits on NetworkManager.IsRunning each frame. Only
 * then does it pass the caller the ResultData the lambda captured, or null when Failed ran. A
 * successful response can carry both the player's own PvP info and the new opponent, and each is
 * wrapped only when present.
 */
using System;
using System.Diagnostics;
using System.Collections;
using UnityEngine;

namespace PvP
{
	class NHGetReMatchingUserData : NetworkManager.Handler
	{
		System.Action<ResultData> _resultAction;
		
		private NHGetReMatchingUserData(MonoBehaviour target, System.Action<ResultData> resultAction)
		{
			client = new  WWWClient(target,
			                "main/pvp/get_rematch");
			
			var request = new RQM_RENLANO_main_pvp_get_rematch();
			request.setRequestData(ref client);
			
			method = Success;
			failed = Failed;
			
			_resultAction = resultAction;
		}

		[DebuggerHiddenAttribute]
		public static IEnumerator StartRequest(MonoBehaviour target, System.Action<ResultData> resultAction, NetworkManager.ConfirmNetworkErrorMethod confirmNetworkErrorMethod = null)
		{
			ResultData result = null;
			
			// The lambda only records the result; resultAction is called after the wait, so it
			// never runs while the request is still in progress.
			var handler = SetupRequest(target, (r) => result = r);
			handler.confirmErrorMethod = confirmNetworkErrorMethod;
			NetworkManager.instance.RegisterClient(handler);
			NetworkManager.instance.StartRequest();
			while(NetworkManager.instance.IsRunning()) {
				yield return null;
			}
			
			resultAction(result);
		}
		
		private static NHGetReMatchingUserData SetupRequest(MonoBehaviour target, System.Action<ResultData> resultAction)
		{
			return new NHGetReMatchingUserData(target, resultAction);
		}
		
		private REM_RENLANO_Base Success(string jsonString)
		{
			var result = new REM_RENLANO_main_pvp_get_rematch();
			result.Init(jsonString);
			
			_resultAction(new ResultData(result));
			
			return result;
		}
		
		private void Failed()
		{
			_resultAction(null);
		}
		
		public class ResultData : NetworkManager.ResultData
		{
			public MatchingUserData userData;
			private PlayerData _playerData;

			public ResultData(REM_RENLANO_main_pvp_get_rematch result)
				: base(result)
			{
				// playerData and userData are set independently, so either one can be null while
				// the other is filled.
				if(result.pvp_user_info != null) {
					playerData = new PlayerData(result.pvp_user_info);
				}
				if(result.pvp_matching_data != null) {
					userData = new MatchingUserData(result.pvp_matching_data);
				}
			}

			public PlayerData playerData {
				get { return _playerData;  }
				private set { _playerData = value; }
			}
		}
	}
}
