/*
 * Sends a "main/battle/feild" request after a multiplayer battle failure and passes the parsed
 * reply to one of two callbacks. The request carries the battle result ID, the character ID of the
 * first entry in the room's player list, and the host result ID. The constructor builds the
 * client, registers ResponceMethod as the response handler, and hands the transport-failure
 * delegate to the base handler. A static dialog-end callback is created once and shared by every
 * instance; it calls GameEndProcess on the game main singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleClient;

namespace Battle
{
	/// <summary>
	/// バトル失敗処理
	/// </summary>
	internal class NHandleMainBattleFailedMulti : NetworkManager.Handler
	{
		/// <summary>
		/// 通信成功時のデリゲートメソッド
		/// </summary>
		public delegate void SuccessMethod();
		/// <summary>
		/// Invoked only when the parsed response reports process success.
		/// </summary>
		SuccessMethod success;

		/// <summary>
		/// 通信失敗時のデリゲートメソッド
		/// </summary>
		public delegate void FailedMethod();
		/// <summary>
		/// Invoked when a response arrives but isProcessSuccess is false; this is separate from the
		/// transport-level failed delegate.
		/// </summary>
		FailedMethod ServerErrorFailed;

		/// <summary>
		/// クエ終了メソッド
		/// </summary>
		private static ErrorDlgManager.ErrorQue.CallBack_End errorEndMethod = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="interval_list">定期送信を行う場合はインターバルリスト.通信のパケットが必要な数だけリストにいれる。</param>
		/// <param name="success">通信成功処理のデリゲート</param>
		/// <param name="failed">失敗成功処理のデリゲート</param>
		public NHandleMainBattleFailedMulti(List<int> interval_list, SuccessMethod success, FailedMethod ServerErrorFailed,NetworkManager.FailedMethod failed )
		{
			this.client = CreateWWWClient(interval_list);
			this.method = this.ResponceMethod;
			this.failed = failed;
			this.success = success;
			this.ServerErrorFailed = ServerErrorFailed;
			// The callback is built once; later instances reuse the same static delegate.
			if( errorEndMethod == null ){
				errorEndMethod = (index) => {
					TBsingletonMonoBehaviour<game.GameMain>.ConfirmInstance().GameEndProcess();
				};
			}
			this.dlgEndCallback = errorEndMethod;
		}
		
		/// <summary>
		/// 通信クライアント作成.
		/// このメソッド内でリクエスト用データを組むなりしてください。
		/// </summary>
		private WWWClient CreateWWWClient(List<int> interval_list)
		{
			WWWClient client = new WWWClient(TBsingletonMonoBehaviour<UserInfo>.Instance, "main/battle/feild");
			
			RQM_RENLANO_main_battle_feild request = new RQM_RENLANO_main_battle_feild();
			RQM_DATA_battlefeild feild = request.feild;
			
			//バトル結果ID
			feild.setResultId(BattleDataInfo.InitBattleDataInfo.GetResultId());
			// The first player entry is sent as the host; the uint is cast to int, so values above
			// int.MaxValue become negative.
			uint chara_id = BattleClient.Client.Instance.detailRoomInfo.player_infos[0].charaId;
			feild.setHostCharacterId((int)chara_id);
			feild.setHostResultId(BattleClient.Client.Instance.GetHostResultID());
			// Writes the filled request into the client by ref, so all field setters must run
			// before this call.
			request.setRequestData(ref client);
			return client;
		}
		
		/// <summary>
		/// レスポンスメソッド
		/// </summary>
		/// <param name="res">json文字列</param>
		private REM_RENLANO_Base ResponceMethod(string res)
		{
			REM_RENLANO_main_battle_feild recvClass = new REM_RENLANO_main_battle_feild();
			recvClass.Init(res);
			if (recvClass.isProcessSuccess())
			{
				success();
			}
			else
			{
				Debug.Log("ERROR_CODE:" +recvClass.error_code);
				Debug.Log("APP_RESULT:"+recvClass.app_result);
				Debug.Log("APP_RESULT_MESSAGE:"+recvClass.app_result_message);
				///データ不正エラー
				ServerErrorFailed();
			}
			// The parsed object is returned in both branches.
			return recvClass;
		}
		
	}
}
