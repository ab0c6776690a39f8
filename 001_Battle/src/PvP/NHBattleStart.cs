/*
 * Calls the PvP battle start endpoint and passes the parsed response to the caller. StartRequest
 * registers a handler with NetworkManager, starts it, then yields each frame until the manager
 * stops running. Success or Failed store the outcome in a local variable through the lambda. The
 * caller's callback gets that value once, after the loop, and it is null if Failed ran.
 */
using System;
using System.Collections;
using System.Diagnostics;
using LitJson;
using UnityEngine;

namespace PvP
{
	class NHBattleStart : NetworkManager.Handler
	{
		System.Action<ResultData> _resultAction;
		
		private NHBattleStart(MonoBehaviour target, System.Action<ResultData> resultAction)
		{
			client = new  WWWClient(target,
			                "main/pvp/start");
			method = Success;
			failed = Failed;
			
			_resultAction = resultAction;
		}
		
		private static NHBattleStart SetupRequest(MonoBehaviour target, System.Action<ResultData> resultAction)
		{
			return new NHBattleStart(target, resultAction);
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
		
		private REM_RENLANO_Base Success(string jsonString)
		{
			var result = new REM_RENLANO_main_pvp_start();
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
			public JsonData json;

			public ResultData(REM_RENLANO_main_pvp_start result)
				: base(result)
			{
				// The constitution data is serialised with ToJson and parsed again by the LitJson
				// JsonMapper into a JsonData tree; json stays null when the response has none.
				if(result.constitution_data != null) {
					json = JsonMapper.ToObject(result.constitution_data.ToJson());
				}
			}
		}
	}
}
