/*
 * Builds one main/wallet/android_before request for a product id and reports the outcome through
 * two optional callbacks. NetworkManager calls the method and failed fields set here.
 */
using UnityEngine;

namespace Shop {
	/// <summary>
	/// Asks the server to authorize buying one product (main/wallet/android_before) before the store
	/// is asked: success gives the bridge transaction id, a refusal the birthday and month's charge.
	/// </summary>
	class NHandleSettleRequest : NetworkManager.Handler {
		public delegate void CallSuccess(int transId);
		public delegate void CallFailed(NetworkManager.ResultData res, string birth_day, int month);

		private CallSuccess _callSuccess;
		private CallFailed _callFailed;

		public NHandleSettleRequest(MonoBehaviour mono, CallSuccess cal, CallFailed f, string itemLocalId)
		{
			_callSuccess = cal;
			_callFailed = f;

			this.client = new WWWClient(mono, "main/wallet/android_before");
			RQM_RENLANO_main_wallet_androidbefore rqm = new RQM_RENLANO_main_wallet_androidbefore();
			rqm.android_before.setProductId(itemLocalId);
			rqm.setRequestData(ref this.client);
			this.method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}

		private REM_RENLANO_Base ResponceMethod(string json)
		{
			REM_RENLANO_main_wallet_androidbefore data = new REM_RENLANO_main_wallet_androidbefore();
			data.Init(json);
			if(data.isProcessSuccess()){
				if(_callSuccess != null){
					// Success passes only the bridge transaction id on to the caller.
					_callSuccess(data.bridge_trans_id);
				}
			}else{
				Debug.Log("ERROR_CODE:" + data.error_code);
				if(_callFailed != null){
					// A refusal logs the error code, then passes the reply's birthday and
					// charge_month together with a ResultData of the reply.
					_callFailed(new NetworkManager.ResultData(data), data.birthday, data.charge_month);
				}
			}
			return data;
		}

		private void FailedMethod()
		{
			if(_callFailed != null){
				// With no reply to read, a transport failure passes an empty birthday and a month
				// of 0.
				_callFailed(new NetworkManager.ResultData(), string.Empty, 0);
			}
		}
	}
}
