/*
 * Fetches the current shop event data and passes the whole parsed reply object to the caller on
 * success. The constructor fills the NetworkManager.Handler fields with a WWWClient for the
 * get_shopevent endpoint, the response parser and the failure method. Unlike the other shop
 * handlers, it logs nothing on an unsuccessful reply. It only wraps the parsed data in a
 * ResultData for CallFailed.
 */
using UnityEngine;

namespace Shop {
	class NHandleIsDiaCampaign : NetworkManager.Handler {
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		public delegate void CallSuccess(REM_RENLANO_main_wallet_get_shopevent rem);
		public delegate void CallFailed(NetworkManager.ResultData res);
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private CallSuccess _callSuccess;
		private CallFailed _callFailed;
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		public NHandleIsDiaCampaign(
			MonoBehaviour mono,
			CallSuccess cal,
			CallFailed f
		)
		{
			_callSuccess = cal;
			_callFailed = f;
			
			this.client = CreateWWWClient(mono);
			this.method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}
		
		private WWWClient CreateWWWClient(MonoBehaviour mono){
			
			WWWClient c = new WWWClient(mono, "main/wallet/get_shopevent");
			
			// リクエストパラメータの設定
			RQM_RENLANO_main_wallet_get_shopevent rem =  new RQM_RENLANO_main_wallet_get_shopevent();
			rem.setRequestData(ref c);
			
			return c;
		}
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private REM_RENLANO_Base ResponceMethod(string json)
		{
			

			// レスポンスのパース
			REM_RENLANO_main_wallet_get_shopevent data = new REM_RENLANO_main_wallet_get_shopevent();
			data.Init(json);
			
			if(data.isProcessSuccess()){
				if(_callSuccess != null){
					// The caller receives the same object that is returned below, so both refer to
					// one instance.
					_callSuccess(data);
				}
			}else{
				if(_callFailed != null){
					_callFailed(new NetworkManager.ResultData(data));
				}
			}
			
			return data;
		}
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private void FailedMethod()
		{
			if(_callFailed != null){
				// This path has no parsed reply, so the ResultData carries none of the reply's
				// fields.
				_callFailed(new NetworkManager.ResultData());
			}
		}
		
	}
}
