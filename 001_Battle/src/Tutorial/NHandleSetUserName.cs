/*
 * Builds and handles one user-name-set request for the network manager. The constructor creates
 * the client with the name and registers three handlers. ResponceMethod parses the reply and
 * passes the user data to _success, or passes the parsed response to _failed. FailedMethod calls
 * _failed with null, so null tells the caller there was no parsed response at all. The
 * error-confirm handler always returns true.
 */
using UnityEngine;

namespace Tutorial{
    class NHandleSetUserName : NetworkManager.Handler
    {
		public delegate void CallSuccess(UserInfo.USER_DATA res);
		public CallSuccess _success;
		public delegate void CallFailed (REM_RENLANO_main_character_tutorial_name_set res);
		public CallFailed _failed;

        //-----------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        //-----------------------------------------------------------------
        public NHandleSetUserName(MonoBehaviour self, CallSuccess success, CallFailed failed, string user_name)
        {

            _success = success;
            _failed = failed;
            client = CreateWWWClient(self, user_name);
			method = new NetworkManager.Method(ResponceMethod);
			// The constructor parameter is named failed, so this.failed is needed to reach the
			// inherited handler field; the parameter itself goes to _failed.
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
            confirmErrorMethod = new NetworkManager.ConfirmNetworkErrorMethod(ConfirmNetworkErrorMethod);

        }

        //-----------------------------------------------------------------
        /// <summary>
        /// リクエスト作成
        /// </summary>
        /// <param name="self"></param>
        //-----------------------------------------------------------------
        private WWWClient CreateWWWClient(MonoBehaviour self, string user_name)
        {
			WWWClient client = new WWWClient(self, "main/character/tutorial_name_set" );
			//ユーザ名設定
			RQM_RENLANO_main_character_tutorial_name_set reqMB = new RQM_RENLANO_main_character_tutorial_name_set();
			reqMB.setusername.setUserName(user_name);
			// The request object writes its data, including the name, into the client passed by
			// ref.
			reqMB.setRequestData(ref client);

            return client;
        }

        //-----------------------------------------------------------------
        /// <summary>
        /// 通信レスポンス
        /// </summary>
        /// <param name="text"></param>
        //-----------------------------------------------------------------
        private REM_RENLANO_Base ResponceMethod(string text)
        {

            REM_RENLANO_main_character_tutorial_name_set res = new REM_RENLANO_main_character_tutorial_name_set();
			res.Init(text);

			// Each caller callback is optional and is skipped when null.
			if(res.isProcessSuccess()){
				UserInfo.USER_DATA user_data = res.user_info.getUserInfo ();
				Debug.Log( "user_data.name:" + user_data.name );
				if (_success != null) {
	                _success(user_data);
	            }
			}else{
				Debug.Log( "HTTP CONNECT ERROR");
				if (_failed != null) {
	                 _failed(res);
	            }
			}
			// The parsed response is returned whether the request succeeded or not.
			return res;
        }
			
        //-----------------------------------------------------------------
        /// <summary>
        /// レスポンスフェイルコール
        /// </summary>
        //-----------------------------------------------------------------
        private void FailedMethod()
        {
            Debug.Log("LOGIN FailedMethod");
			if (_failed != null) {
                 // Null here means the request produced no response to parse.
                 _failed(null);
            }
        }
			
        // ---------------------------------------------------------------------------
        /// <summary>
        /// エラー確認ダイアログ後の処理（コールバック）
        /// <para>Boolean    : true  接続を継続する(通信画面に戻る)</para>
        /// <para>Boolean    : false 接続を終了する</para>
        /// </summary>
        // ---------------------------------------------------------------------------
		private bool ConfirmNetworkErrorMethod(string retryCode, int network_flag)
		{
			return true; // 制御は他に任せる
        }
	}
}
