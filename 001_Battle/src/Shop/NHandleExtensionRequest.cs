/*
 * Sends the unit box extension request with no parameters and routes the result to one of two
 * caller delegates. The constructor puts a WWWClient for the extension_unit_box endpoint, the
 * reply parser and the failure method into the base NetworkManager.Handler fields. On a successful
 * reply, the updated user data is read only to log diamond_piece and max_unit. CallSuccess then
 * runs with no arguments, so the caller gets no values back. Otherwise, or when FailedMethod runs,
 * CallFailed receives a ResultData.
 */
using UnityEngine;

namespace Shop {
	class NHandleExtensionRequest : NetworkManager.Handler {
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
		public NHandleExtensionRequest(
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
			
			WWWClient c = new WWWClient(mono, "main/character/extension_unit_box");
			
			// リクエストパラメータの設定
			RQM_RENLANO_main_character_extension_unit_box rem =  new RQM_RENLANO_main_character_extension_unit_box();
			rem.setRequestData(ref c);
			
			return c;
		}

		///-----------------------------------------------------
		/// 
		///-----------------------------------------------------
		private REM_RENLANO_Base ResponceMethod(string json)
		{
			// レスポンスのパース
			REM_RENLANO_main_character_extension_unit_box data = new REM_RENLANO_main_character_extension_unit_box();
			data.Init(json);
			
			if(data.isProcessSuccess()){
				// The user data is read only for the two log lines below, and nothing from it
				// reaches _callSuccess.
				UserInfo.USER_DATA _user_data = data.user_info.getUserInfo();
				Debug.Log("user_data.diamond:" + _user_data.diamond_piece);
				Debug.Log("user_data.max_unit:" + _user_data.max_unit);

				if(_callSuccess != null){
					_callSuccess();
				}
				
			}else{
				Debug.Log("ERROR_CODE:" + data.error_code);
				Debug.Log("APP_RESULT:" + data.app_result);
				Debug.Log("APP_RESULT_MESSAGE:" + data.app_result_message);
				if(_callFailed != null){
					// The ResultData is built from the parsed reply, so the caller can read the
					// error code it reports.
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
