/*
 * Builds a handler that requests a battle room's health and keeps the success, failure and
 * error-dialog end callbacks for the base handler to use.
 */
using UnityEngine;

namespace Battle.Multi.Network
{
	internal class NHGetBattleRoomHelth : NetworkManager.Handler
	{
		public NHGetBattleRoomHelth(MonoBehaviour owner, NetworkManager.Method successMethod, NetworkManager.FailedMethod failedMethod, ErrorDlgManager.ErrorQue.CallBack_End endCallback)
		{
			client = CreateClient(owner);
			method = successMethod;
			failed = failedMethod;
			dlgEndCallback = endCallback;
		}

		private WWWClient CreateClient(MonoBehaviour owner)
		{
			WWWClient cl = new WWWClient(owner, "messi/test/get_battle_room_health");
			RQM_DATA_getbattleroomhealth req = new RQM_DATA_getbattleroomhealth();
			// Room and parent IDs are read from the client singleton here, at construction.
			req.setBattleRoomId(BattleClient.Client.Instance.GetBattleRoomID());
			req.setPuuid(BattleClient.Client.Instance.GetBattleParentPUID());
			req.setRequestData(ref cl);
			return cl;
		}
	}
}
