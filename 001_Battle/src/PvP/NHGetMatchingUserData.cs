/*
 * Fetches a PvP opponent from the match endpoint. The constructor builds the endpoint client,
 * passes a get_match request model to setRequestData, and wires up Success and Failed.
 * StartRequest registers the handler, starts NetworkManager and checks IsRunning once per frame.
 * Only after that loop does the caller receive the outcome the lambda captured, which is null when
 * Failed ran or when neither callback set it.
 */
using System.Diagnostics;
using System;
using System.Collections;
using UnityEngine;

namespace PvP
{
	class NHGetMatchingUserData : NetworkManager.Handler
	{
		System.Action<ResultData> _resultAction;
		
		private NHGetMatchingUserData(MonoBehaviour target, System.Action<ResultData> resultAction)
		{
			client = new  WWWClient(target,
			                "main/pvp/get_match");
			
			var request = new RQM_RENLANO_main_pvp_get_match();
			request.setRequestData(ref client);
			
			method = Success;
			failed = Failed;
			
			_resultAction = resultAction;
		}
		
		[DebuggerHiddenAttribute]
		public static IEnumerator StartRequest(MonoBehaviour target, System.Action<ResultData> resultAction, NetworkManager.ConfirmNetworkErrorMethod confirmNetworkErrorMethod = null)
		{
			ResultData result = null;
			
			var handler = SetupRequest(target, (r) => result = r);
			handler.confirmErrorMethod = confirmNetworkErrorMethod;
			NetworkManager.instance.RegisterClient(handler);
			NetworkManager.instance.StartRequest();
			while(NetworkManager.instance.IsRunning()) {
				yield return null;
			}
			
			resultAction(result);
		}
		
		private static NHGetMatchingUserData SetupRequest(MonoBehaviour target, System.Action<ResultData> resultAction)
		{
			return new NHGetMatchingUserData(target, resultAction);
		}
		
		/// <summary>
		/// Parses the raw JSON into the response model, sends the wrapped ResultData to the stored
		/// callback, then returns the model itself as its REM_RENLANO_Base.
		/// </summary>
		private REM_RENLANO_Base Success(string jsonString)
		{
			var result = new REM_RENLANO_main_pvp_get_match();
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
			
			public ResultData(REM_RENLANO_main_pvp_get_match result)
				: base(result)
			{
				// userData is left null when the response has no matching data, so callers must
				// check it even after a successful request.
				if(result.pvp_matching_data != null) {
					userData = new MatchingUserData(result.pvp_matching_data);
				}
			}
		}
	}
}
