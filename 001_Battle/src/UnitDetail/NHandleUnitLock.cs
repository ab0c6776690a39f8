/*
 * Sends the lock request for one unit to main/unit/lock and applies the server's answer. The
 * constructor stores the callbacks and unit id before building the client, because CreateWWWClient
 * reads mID. It then hands ResponceMethod and FailedMethod to the base handler. The request also
 * carries the primary deck number and any already-read unit ids. On success the local unit list is
 * replaced by the returned one. On an error result or a transport failure, the failure callback
 * receives a ResultData.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnitDetail {
	public class NHandleUnitLock : NetworkManager.Handler {
		public delegate void SuccessMess();
		public delegate void CallFailed(NetworkManager.ResultData res);

		private CallFailed mCallFailed;
		private SuccessMess mSuccessMess;
		private int mID;
		public NHandleUnitLock( MonoBehaviour mono, SuccessMess success,CallFailed _CallFailed,int id)
		{
				mSuccessMess = success;
				mCallFailed = _CallFailed;
				mID = id;
				this.client = CreateWWWClient( mono );
				this.method = new NetworkManager.Method(ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}

				private  WWWClient CreateWWWClient( MonoBehaviour mono){
				WWWClient wWW = new WWWClient(mono, "main/unit/lock");
				RQM_RENLANO_main_unit_lock request = new RQM_RENLANO_main_unit_lock();
				request.lock_unit.setBaseUniqueUnitId(mID);
				// Converts the zero-based primary deck to a one-based id and forces anything
				// outside 1 to 5 back to 1. For example, GetPrimaryDeck 0 gives 1, 4 gives 5, 5
				// gives 6 and then 1, and -1 gives 0 and then 1.
				int deck = TBsingletonMonoBehaviour<UserInfo>.Instance.GetPrimaryDeck() + 1;
				deck = (deck > 5 || deck <= 0) ? 1 : deck;

				request.setprimarydeck.setDeckId(deck);

				List<int> list = UnitDataInfo.GetAlreadyList();
				// The already-read list is attached only when it is non-empty.
				if(list.Count > 0)
				request.setalreadyread.setUniqueUnitIdList(list);
				
				request.setRequestData( ref wWW );
				return wWW;

		}

		private REM_RENLANO_Base ResponceMethod(string text)
		{
				REM_RENLANO_main_unit_lock res = new REM_RENLANO_main_unit_lock();
				res.Init(text);
			if (res.isProcessSuccess())
			{
				// The success callback runs before the unit list is cleared and refilled, so it
				// still sees the old unit data.
				if(mSuccessMess != null)
					mSuccessMess();

				Debug.Log("UnitLock SUCCESS_CODE:" + res.error_code);
				// The whole local unit list is cleared and rebuilt from the response, so units
				// missing from unit_list disappear locally.
				UnitDataInfo.AllClearList();
				List<UnitDataInfo.UnitClassData> renew_list = res.unit_list.getList();
				for (int i = 0; i < renew_list.Count; ++i)
				{
					UnitDataInfo.SetUnitDataList(renew_list[i]);
				}
			}
			else
			{ 
				Debug.Log("UnitLock ERROR_CODE:" + res.error_code);	
				Debug.Log("UnitLock APP_RESULT:" + res.app_result);
				Debug.Log("UnitLock APP_RESULT_MESSAGE:" + res.app_result_message);

					if(mCallFailed != null)
						mCallFailed(new NetworkManager.ResultData(res));
			}
			return res;
		}
		private void FailedMethod(){
			if(mCallFailed != null)
			mCallFailed(new NetworkManager.ResultData());
		}
	}
}
