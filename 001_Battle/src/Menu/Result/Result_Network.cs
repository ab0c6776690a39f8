/*
 * Sends three kinds of server requests from the result screen: battle end, the lobby-room battle
 * end confirmation, and a friend application. Each request follows the same path. A public Request
 * method registers a nested NetworkManager.Handler and then calls StartRequest. The handler's
 * constructor builds the WWWClient with an endpoint path and request body. Its ResponceMethod
 * parses the returned JSON and, based on isProcessSuccess, calls the caller's success or failure
 * delegate. Only the battle-end path keeps response data, which GameEndSuccessMess copies into the
 * read-only properties before notifying ResultMain, so Initialize must run before that response
 * arrives.
 */
using UnityEngine;
using Network.Responsedata;
using Network.Requestdata;

namespace Menu.Result
{
    public class Result_Network : MonoBehaviour
    {
        /// <summary>
        /// Set only by Initialize. GameEndSuccessMess dereferences it, so it must be assigned
        /// before a battle-end response comes back.
        /// </summary>
        private ResultMain m_Main;

		// バトル送信のリクエストに対するレスポンスデータ
		private REM_DATA_battle_result_unit m_NR_BattleResult_Unit;
		/// <summary>
		/// These five properties have private setters, so only GameEndSuccessMess fills them. They
		/// keep their default values until a battle-end request succeeds.
		/// </summary>
		public REM_DATA_battle_result_unit unit_Response
		{
			get { return m_NR_BattleResult_Unit; }
			private set { m_NR_BattleResult_Unit = value; }
		}
		private REM_DATA_battle_result_drop m_NR_BattleResult_Drop;
		public REM_DATA_battle_result_drop drop_Response
		{
			get { return m_NR_BattleResult_Drop; }
			private set { m_NR_BattleResult_Drop = value; }
		}
		private REM_DATA_battle_result_user m_NR_MainBattleEnd_User;
		public REM_DATA_battle_result_user user_Response
		{
			get { return m_NR_MainBattleEnd_User; }
			private set { m_NR_MainBattleEnd_User = value; }
		}
		private REM_DATA_battle_first_meeting_bonus m_NR_FirstMeetingBonus;
		public REM_DATA_battle_first_meeting_bonus bonus_FirstMeeting
		{
			get { return m_NR_FirstMeetingBonus; }
			private set { m_NR_FirstMeetingBonus = value; }
		}
		private REM_DATA_battle_first_mission_clear_bonus m_NR_FirstMissionClearBonus;
		public REM_DATA_battle_first_mission_clear_bonus bonus_FirstMissionClear
		{
			get { return m_NR_FirstMissionClearBonus; }
			private set { m_NR_FirstMissionClearBonus = value; }
		}

		/// <summary>
		/// Call this before RequestBattleEnd. The battle-end success path reports back through the
		/// ResultMain passed here.
		/// </summary>
		public void Initialize(ResultMain main)
		{
			m_Main = main;
		}

		/// <summary>
		/// バトル終了を通知するリクエスト
		/// </summary>
		public void RequestBattleEnd(NHandleGameEnd.CallFailed callFailed, int resultId)
		{
			// ハンドラーを登録する
			NetworkManager.instance.RegisterClient(
				new NHandleGameEnd(this,	// NetworkManagerで並列処理するために、ゲームオブジェクトを渡す
									GameEndSuccessMess,		// 通信成功時に呼び出すデリゲート
									callFailed,		// 通信失敗時に呼び出すデリゲート
									resultId));		// リザルトID
			// 通信開始
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// バトル終了を通知するリクエスト（ロビールーム用）
		/// </summary>
		public void RequestBattleEndOK(NHandleEndOK.SuccessMess successMess, NHandleEndOK.CallFailed callFailed, int resultId)
		{
			// ハンドラーを登録する
			NetworkManager.instance.RegisterClient(
				new NHandleEndOK(this,  // NetworkManagerで並列処理するために、ゲームオブジェクトを渡す
									successMess,		// 通信成功時に呼び出すデリゲート
									callFailed,		// 通信失敗時に呼び出すデリゲート
									resultId));		// リザルトID
			// 通信開始
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// フレンド申請
		/// </summary>
		public void RequestFriend(NHandleFriend.SuccessMess successMess, NHandleFriend.CallFailed callFailed, int characterId)
		{
			// ハンドラーを登録する
			NetworkManager.instance.RegisterClient(
				new NHandleFriend(this,  // NetworkManagerで並列処理するために、ゲームオブジェクトを渡す
									successMess,		// 通信成功時に呼び出すデリゲート
									callFailed,		// 通信失敗時に呼び出すデリゲート
									characterId));		// 申請相手のキャラクターID
			// 通信開始
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// バトル終了通知の成功コールバック
		/// </summary>
		public void GameEndSuccessMess(REM_RENLANO_main_battle_end response)
		{
			// レスポンスデータを保存しておく
			unit_Response = response.result_unit;
			drop_Response = response.result_drop;
			user_Response = response.result_user;
			bonus_FirstMeeting = response.result_first_meeting_bonus;
			bonus_FirstMissionClear = response.result_first_mission_clear_bonus;

			// ResultMain is notified only after all five properties are assigned, so it can read
			// the complete response from them.
			m_Main.CallBattleEndSuccess();
		}



		/// <summary>
		/// バトル終了リクエストのハンドラ
		/// </summary>
		public class NHandleGameEnd : NetworkManager.Handler
        {
            /// <summary>
            /// Either delegate may be null. Every call site checks before invoking, so passing null
            /// just drops that outcome.
            /// </summary>
            private CallFailed OnCallFailed;
            private SuccessMess OnSuccessMess;
			private int resultId;
            /// <summary>
            /// Server-side errors pass the response's error_code and control_code. The
            /// NetworkManager failure path passes the string "FailedMethod" and -1, which lets a
            /// caller tell the two apart.
            /// </summary>
            public delegate void CallFailed(string errorcode, int control_code);
            public delegate void SuccessMess(REM_RENLANO_main_battle_end restest);

            /// <summary>
            /// NetworkHandlerコンストラクタ
            /// </summary>
			public NHandleGameEnd(MonoBehaviour gameObj, SuccessMess sucMess, CallFailed callFailed, int resultId)
            {
				// The fields must be stored before CreateWWWClient runs, because it reads
				// this.resultId when building the body. Moving the assignment below that call
				// would send the default 0.
				OnSuccessMess = sucMess;
                OnCallFailed = callFailed;
				this.resultId = resultId;

				// リクエスト設定
				client = CreateWWWClient(gameObj);

				// レスポンスメソッド設定
                method = new NetworkManager.Method(ResponceMethod);

                // 失敗時メソッド設定
                failed = new NetworkManager.FailedMethod(FailedMethod);
            }

			/// <summary>
			/// リクエスト処理
			/// </summary>
			private WWWClient CreateWWWClient(MonoBehaviour gameObj)
			{
				// WWWClientの作成
				WWWClient client = new WWWClient(gameObj, "main/battle/end");

				// リクエストボディの作成
				RQM_RENLANO_main_battle_end body = new RQM_RENLANO_main_battle_end();
				// The result ID goes into the body's end section. setRequestData then writes the
				// body into the client passed by ref.
				body.end.setResultId(resultId);
				body.setRequestData(ref client);

				return client;
			}

			/// <summary>
			/// レスポンス処理
			/// </summary>
            private REM_RENLANO_Base ResponceMethod(string josnData)
            {
				// レスポンスデータを確認してみる
				REM_RENLANO_main_battle_end res_test = new REM_RENLANO_main_battle_end();

				// 戻ってきたデータをジェイソンから派生クラスにデータを格納する
				res_test.Init(josnData);

				// Outcome is decided by the parsed response's isProcessSuccess. On success, the
				// whole parsed object is handed to the success delegate, which for
				// RequestBattleEnd is GameEndSuccessMess.
				if (res_test.isProcessSuccess())
				{
					// 成功時
					if (OnSuccessMess != null)
					{
						OnSuccessMess(res_test);
					}
					// error_code is logged on the success path as well.
					Debug.Log("BATTLEEND SUCCESS_CODE:" + res_test.error_code);
				}
				else
				{
					// エラー時
					Debug.Log("BATTLEEND ERROR_CODE:" + res_test.error_code);
					Debug.Log("BATTLEEND APP_RESULT:" + res_test.app_result);
					Debug.Log("BATTLEEND APP_RESULT_MESSAGE:" + res_test.app_result_message);
					// 失敗時
					if (OnCallFailed != null)
					{
						OnCallFailed(res_test.error_code, res_test.control_code);
					}
				}

				// The parsed response goes back to NetworkManager whether it succeeded or not.
				return res_test;
            }

            /// <summary>
            /// Registered as NetworkManager's failed method in the constructor. It reports a fixed
            /// "FailedMethod" code with control code -1 instead of response data.
            /// </summary>
            private void FailedMethod()
            {
                // 失敗時
                if (OnCallFailed != null)
                {
                    OnCallFailed("FailedMethod", -1);
                }
            }
        }

		/// <summary>
		/// ロビールーム用バトル終了リクエストのハンドラ
		/// </summary>
		public class NHandleEndOK : NetworkManager.Handler
		{
			/// <summary>
			/// Same pattern as NHandleGameEnd. Its success delegate takes no arguments, though, so
			/// nothing from the end_ok response reaches the caller, and this component stores
			/// nothing for it.
			/// </summary>
			private CallFailed OnCallFailed;
			private SuccessMess OnSuccessMess;
			private int resultId;
			public delegate void CallFailed(string errorcode, int control_code);
			public delegate void SuccessMess();

			/// <summary>
			/// NetworkHandlerコンストラクタ
			/// </summary>
			public NHandleEndOK(MonoBehaviour gameObj, SuccessMess sucMess, CallFailed callFailed, int resultId)
			{
				// As in NHandleGameEnd, resultId must be stored before CreateWWWClient reads it.
				OnSuccessMess = sucMess;
				OnCallFailed = callFailed;
				this.resultId = resultId;

				// リクエスト設定
				client = CreateWWWClient(gameObj);

				// レスポンスメソッド設定
				method = new NetworkManager.Method(ResponceMethod);

				// 失敗時メソッド設定
				failed = new NetworkManager.FailedMethod(FailedMethod);
			}

			/// <summary>
			/// リクエスト処理
			/// </summary>
			private WWWClient CreateWWWClient(MonoBehaviour gameObj)
			{
				// WWWClientの作成
				WWWClient client = new WWWClient(gameObj, "main/battle/end_ok");

				// リクエストボディの作成
				RQM_RENLANO_main_battle_endok body = new RQM_RENLANO_main_battle_endok();
				// The result ID goes into the body's end_ok section, and the endpoint is
				// main/battle/end_ok instead of main/battle/end.
				body.end_ok.setResultId(resultId);
				body.setRequestData(ref client);

				return client;
			}

			/// <summary>
			/// レスポンス処理
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string josnData)
			{
				// The raw JSON is logged before parsing, on every response.
				Debug.Log("Success");
				Debug.Log(josnData);
				// レスポンスデータを確認してみる
				REM_RENLANO_main_battle_endok res_test = new REM_RENLANO_main_battle_endok();

				// 戻ってきたデータをジェイソンから派生クラスにデータを格納する
				res_test.Init(josnData);

				// On success only app_result is logged before the parameterless success delegate
				// runs. Error details are logged only on the failure branch.
				if (res_test.isProcessSuccess())
				{
					// 成功時
					Debug.Log("res_test.app_result:" + res_test.app_result);
					if (OnSuccessMess != null)
					{
						OnSuccessMess();
					}
				}
				else
				{
					// エラー時
					Debug.Log("ERROR_CODE:" + res_test.error_code);
					Debug.Log("APP_RESULT:" + res_test.app_result);
					Debug.Log("APP_RESULT_MESSAGE:" + res_test.app_result_message);
					// 失敗時
					if (OnCallFailed != null)
					{
						OnCallFailed(res_test.error_code, res_test.control_code);
					}
				}

				return res_test;
			}

			/// <summary>
			/// Reports the same fixed "FailedMethod" and -1 as the battle-end handler, so callers
			/// can share one failure routine across the handlers.
			/// </summary>
			private void FailedMethod()
			{
				// 失敗時
				if (OnCallFailed != null)
				{
					OnCallFailed("FailedMethod", -1);
				}
			}
		}

		/// <summary>
		/// フレンド申請リクエストのハンドラ
		/// </summary>
		public class NHandleFriend : NetworkManager.Handler
		{
			/// <summary>
			/// Same structure as the other handlers. The only data it carries is characterId, the
			/// character being sent the friend application.
			/// </summary>
			private CallFailed OnCallFailed;
			private SuccessMess OnSuccessMess;
			private int characterId;
			public delegate void CallFailed(string errorcode, int control_code);
			public delegate void SuccessMess();

			/// <summary>
			/// NetworkHandlerコンストラクタ
			/// </summary>
			public NHandleFriend(MonoBehaviour gameObj, SuccessMess sucMess, CallFailed callFailed, int characterId)
			{
				// characterId has to be assigned before CreateWWWClient, which puts it in the
				// request body.
				OnSuccessMess = sucMess;
				OnCallFailed = callFailed;
				this.characterId = characterId;

				// リクエスト設定
				client = CreateWWWClient(gameObj);

				// レスポンスメソッド設定
				method = new NetworkManager.Method(ResponceMethod);

				// 失敗時メソッド設定
				failed = new NetworkManager.FailedMethod(FailedMethod);
			}

			/// <summary>
			/// リクエスト処理
			/// </summary>
			private WWWClient CreateWWWClient(MonoBehaviour gameObj)
			{
				// WWWClientの作成
				WWWClient client = new WWWClient(gameObj, "main/friend/apply_friend");

				// リクエストボディの作成
				RQM_RENLANO_main_friend_common body = new RQM_RENLANO_main_friend_common();
				// The ID is sent as the target character ID to main/friend/apply_friend, using the
				// shared friend request body type.
				body.data.setTargetCharacterId(characterId);
				body.setRequestData(ref client);

				return client;
			}

			/// <summary>
			/// レスポンス処理
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string josnData)
			{
				Debug.Log("Success");
				Debug.Log(josnData);
				// レスポンスデータを確認してみる
				REM_RENLANO_main_friend_common res_test = new REM_RENLANO_main_friend_common();

				// 戻ってきたデータをジェイソンから派生クラスにデータを格納する
				res_test.Init(josnData);

				// Unlike the two battle handlers, the failure branch here logs no error details.
				// Only error_code and control_code reach the caller.
				if (res_test.isProcessSuccess())
				{
					// 成功時
					if (OnSuccessMess != null)
					{
						OnSuccessMess();
					}
				}
				else
				{
					// 失敗時
					if (OnCallFailed != null)
					{
						OnCallFailed(res_test.error_code, res_test.control_code);
					}
				}

				return res_test;
			}

			private void FailedMethod()
			{
				// 失敗時
				if (OnCallFailed != null)
				{
					// Called when NetworkManager invokes the failed method. It uses the same fixed
					// code and -1 as the other handlers.
					OnCallFailed("FailedMethod", -1);
				}
			}
		}
	}
}
