/*
 * Sends the action point recovery request and reports success or failure through caller delegates.
 * The constructor stores a WWWClient for the loading_ap endpoint, built with a parameterless
 * request object, in the inherited NetworkManager.Handler fields together with the parser and
 * failure method. On a successful reply, the user data is read to log diamond_piece and
 * action_point, then CallSuccess fires with no arguments. An unsuccessful reply logs error_code,
 * app_result and app_result_message, then passes CallFailed a ResultData built from the reply.
 */
using UnityEngine;

namespace Shop {
	class NHandleRecoverAPRequest : NetworkManager.Handler {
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
		public NHandleRecoverAPRequest(
			MonoBehaviour iMono,
			CallSuccess cal,
			CallFailed f
		){
			_callSuccess = cal;
			_callFailed = f;
			
			this.client = CreateWWWClient(iMono);
			this.method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}

		private WWWClient CreateWWWClient(MonoBehaviour mono){
			
			WWWClient c = new WWWClient(mono, "main/character/loading_ap");
			
			// リクエストパラメータの設定
			RQM_RENLANO_main_character_loading_ap rem =  new RQM_RENLANO_main_character_loading_ap();
			rem.setRequestData(ref c);
			
			return c;
		}
		
		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private REM_RENLANO_Base ResponceMethod(string json)
		{
			// レスポンスのパース
			REM_RENLANO_main_character_loading_ap data = new REM_RENLANO_main_character_loading_ap();
			data.Init(json);
			
			if(data.isProcessSuccess()){
				// The user data is only logged here, and none of it is handed to CallSuccess,
				// which takes no arguments.
				UserInfo.USER_DATA _user_data = data.user_info.getUserInfo();
				Debug.Log("user_data.diamond:" + _user_data.diamond_piece);
				Debug.Log("user_data.ap:" + _user_data.action_point);
				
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
				// The null checks make both delegates optional; if CallFailed is null, a failure
				// reaches no caller.
				_callFailed(new NetworkManager.ResultData());
			}
		}
		
	}
}
