/*
 * Builds one main/wallet/android_main request when constructed and hands the result to one of two
 * optional callbacks. NetworkManager runs the request through the method and failed fields set
 * here.
 */
using UnityEngine;

namespace Shop {
	/// <summary>
	/// Settles a paid store purchase with the server (main/wallet/android_main): the bridge
	/// transaction id with the store's purchase data and signature; the server adds the diamonds.
	/// </summary>
	class NHandleAndroidPurchaseRequest : NetworkManager.Handler {
		public delegate void CallSuccess();
		public delegate void CallFailed(NetworkManager.ResultData res);

		private CallSuccess _callSuccess;
		private CallFailed _callFailed;

		public NHandleAndroidPurchaseRequest(MonoBehaviour mono, CallSuccess cal, CallFailed f, int transId, string purchaseData, string signature)
		{
			_callSuccess = cal;
			_callFailed = f;

			this.client = new WWWClient(mono, "main/wallet/android_main");
			RQM_RENLANO_main_wallet_androidmain rqm = new RQM_RENLANO_main_wallet_androidmain();
			rqm.android_main.setBridgeTransId(transId);
			rqm.android_main.setPurchaseData(purchaseData);
			rqm.android_main.setDataSignature(signature);
			rqm.setRequestData(ref this.client);
			this.method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}

		private REM_RENLANO_Base ResponceMethod(string json)
		{
			REM_RENLANO_main_wallet_androidmain data = new REM_RENLANO_main_wallet_androidmain();
			data.Init(json);
			// A refused reply logs its error code and passes a ResultData built from the reply. A
			// success passes nothing, so the caller gets no reply data.
			if(data.isProcessSuccess()){
				if(_callSuccess != null){
					_callSuccess();
				}
			}else{
				Debug.Log("ERROR_CODE:" + data.error_code);
				if(_callFailed != null){
					_callFailed(new NetworkManager.ResultData(data));
				}
			}
			// The parsed reply goes back to NetworkManager on both branches.
			return data;
		}

		private void FailedMethod()
		{
			if(_callFailed != null){
				// A transport failure passes a ResultData made without a reply.
				_callFailed(new NetworkManager.ResultData());
			}
		}
	}
}
