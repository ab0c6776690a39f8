/*
 * Uploads the player's PvP map data. The constructor serialises mapData to a JSON string and puts
 * it into the set_data request before calling setRequestData with the client, so mapData must not
 * be null. The response adds no fields, so Success returns a plain NetworkManager.ResultData, and
 * Failed passes null.
 */
using System;
using LitJson;
using UnityEngine;

namespace PvP
{
	class NHSetMapData : NetworkManager.Handler
	{
		System.Action<NetworkManager.ResultData> _resultAction;

		private NHSetMapData(MonoBehaviour target, JsonData mapData, Action<NetworkManager.ResultData> resultAction)
		{
			client = new  WWWClient(target,
			                "main/pvp/set_data");
			
			var request = new RQM_RENLANO_main_pvp_set_data();
			request.pvp_setdata.setConstitutionData(mapData.ToJson());
			request.setRequestData(ref client);

			method = Success;
			failed = Failed;

			_resultAction = resultAction;
		}
		
		public static NHSetMapData SetupRequest(MonoBehaviour target, JsonData mapData, Action<NetworkManager.ResultData> resultAction)
		{
			return new NHSetMapData(target, mapData, resultAction);
		}
		
		private REM_RENLANO_Base Success(string jsonString)
		{
			var result = new REM_RENLANO_main_pvp_setdata();
			result.Init(jsonString);
			
			_resultAction(new NetworkManager.ResultData(result));
			
			return result;
		}
		
		private void Failed()
		{
			_resultAction(null);
		}
	}
}
