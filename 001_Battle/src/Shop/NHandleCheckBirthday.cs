/*
 * Asks the server for the player's stored birthday and charge month and reports the outcome to the
 * caller through one of two delegates. The constructor builds a WWWClient for the get_birthday
 * endpoint with a parameterless request object. It stores that client, the response method and the
 * failure method in the NetworkManager.Handler fields the network manager works with. A parsed
 * reply flagged successful unpacks birthday and charge_month into CallSuccess. A reply flagged
 * unsuccessful, or a call to FailedMethod, ends in CallFailed instead.
 */
using UnityEngine;

namespace Shop {
	class NHandleCheckBirthday : NetworkManager.Handler {
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		public delegate void CallSuccess(string birthday, int charge_month);
		public delegate void CallFailed(NetworkManager.ResultData res);
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private CallSuccess _callSuccess;
		private CallFailed _callFailed;
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		public NHandleCheckBirthday(
			MonoBehaviour mono,
			CallSuccess cal,
			CallFailed f
		)
		{
			_callSuccess = cal;
			_callFailed = f;
			
			// The client is built inside the constructor, so the request parameters are fixed when
			// the handler is created.
			this.client = CreateWWWClient(mono);
			this.method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}

		private WWWClient CreateWWWClient(MonoBehaviour mono){
			
			WWWClient c = new WWWClient(mono, "main/wallet/get_birthday");
			
			// リクエストパラメータの設定
			RQM_RENLANO_main_wallet_getbirthday rem =  new RQM_RENLANO_main_wallet_getbirthday();
			// No fields are set on the request object before setRequestData writes the request
			// parameters onto the client, which is passed by ref.
			rem.setRequestData(ref c);
			
			return c;
		}
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private REM_RENLANO_Base ResponceMethod(string json)
		{
			// レスポンスのパース
			REM_RENLANO_main_wallet_getbirthday data = new REM_RENLANO_main_wallet_getbirthday();
			data.Init(json);
			
			if(data.isProcessSuccess()){
				int charge_month = data.charge_month;
				string birthday = data.birthday;
				
				if(_callSuccess != null){
					_callSuccess(birthday, charge_month);
				}
				
			}else{
				Debug.Log("ERROR_CODE:" + data.error_code);
				Debug.Log("APP_RESULT:" + data.app_result);
				Debug.Log("APP_RESULT_MESSAGE:" + data.app_result_message);
				if(_callFailed != null){
					_callFailed(new NetworkManager.ResultData(data));
				}
			}
			
			// The parsed object is returned on both branches, so the caller gets it even after
			// CallFailed has already run.
			return data;
		}
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private void FailedMethod()
		{
			if(_callFailed != null){
				// Built with no argument, unlike the reply path, so no error_code or app_result
				// from a parsed response is attached.
				_callFailed(new NetworkManager.ResultData());
			}
		}
		
	}
}
