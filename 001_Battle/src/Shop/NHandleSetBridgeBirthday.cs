/*
 * Sends a birthday string to the server and reports success or failure through caller delegates.
 * Unlike the other handlers here, its constructor takes the birthday as a fourth argument and
 * forwards it to CreateWWWClient. The value is therefore fixed into the set_birthday request when
 * the handler is built. Only the reply's success flag decides between CallSuccess, which returns
 * nothing, and CallFailed.
 */
using UnityEngine;

namespace Shop {
	class NHandleSetBridgeBirthday : NetworkManager.Handler {
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		public delegate void CallSuccess();
		public delegate void CallFailed(NetworkManager.ResultData res);

		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private CallSuccess _callSuccess;
		private CallFailed _callFailed;

		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		public NHandleSetBridgeBirthday(
			MonoBehaviour mono,
			CallSuccess cal,
			CallFailed f,
			string birthday
			)
		{
			_callSuccess = cal;
			_callFailed = f;
			
			this.client = CreateWWWClient(mono, birthday);
			this.method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}
		
		private WWWClient CreateWWWClient(MonoBehaviour mono, string birthday){
			
			WWWClient c = new WWWClient(mono, "main/wallet/set_birthday");
			
			// リクエストパラメータの設定
			RQM_RENLANO_main_wallet_setbirthday rem =  new RQM_RENLANO_main_wallet_setbirthday();
			// The birthday string is passed to setBirthday unchanged, and this handler makes no
			// format check of its own.
			rem.birthday.setBirthday(birthday);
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
			// The reply is parsed with the get_birthday response type, and only isProcessSuccess
			// and the error fields are read from it.
			data.Init(json);
			
			if(data.isProcessSuccess()){

				if(_callSuccess != null){
					_callSuccess();
				}
				
			}else{
				Debug.Log("ERROR_CODE:" + data.error_code);
				Debug.Log("APP_RESULT:" + data.app_result);
				Debug.Log("APP_RESULT_MESSAGE:" + data.app_result_message);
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
				_callFailed(new NetworkManager.ResultData());
			}
		}
		
	}
}
