/*
 * Reports the end of a PvP battle to the server and hands the parsed battle result back through a
 * callback. StartRequest builds a handler through SetupRequest. The handler's constructor fills
 * the request with the achievement list, a win/loss flag and the replay serialized to JSON, then
 * registers Success and Failed on the base handler. StartRequest registers the handler with
 * NetworkManager, starts it, and yields each frame until the manager stops running. Success stores
 * a parsed ResultData in a captured local and Failed stores null; the caller's resultAction
 * receives that local only after the wait ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace PvP
{
	internal class NHBattleEnd : NetworkManager.Handler
	{
		///////////////////////////////////////////////////
		// Member Method.

		public class ResultData : NetworkManager.ResultData
		{
			public BattleResultData		battleResult;
			public ResultData(REM_RENLANO_main_pvp_end res) : base(res)
			{
				///バトル結果の読み込み
				this.battleResult = new BattleResultData(res);
			}
		}


		///////////////////////////////////////////////////
		// Member Field.

		System.Action<NHBattleEnd.ResultData> _resultAction;


		///////////////////////////////////////////////////
		// Utility Method.

		/**
		 * コンストラクタ.
		 */
		NHBattleEnd( MonoBehaviour target, bool isWinner, List<int> achievementList, LitJson.JsonData replayData, System.Action<NHBattleEnd.ResultData> resultAction)
		{
			// リクエスト設定
			base.client = new WWWClient( target, "main/pvp/end" );
			RQM_DATA_pvp_end reqData = new RQM_DATA_pvp_end();
			reqData.setAchievementFlg( achievementList );
			// A winner sends 1 and any other outcome sends 2; for example, isWinner false gives 2.
			reqData.setIssueFlg( ((isWinner) ? 1 : 2) );
			// replayData must not be null, since ToJson is called on it directly.
			reqData.setReplayData( replayData.ToJson() );
			reqData.setRequestData( ref base.client );
			base.method = new NetworkManager.Method( this.Success );
			base.failed = new NetworkManager.FailedMethod( this.Failed );

			// Reciever.
			_resultAction = resultAction;
		}

		public static IEnumerator StartRequest( MonoBehaviour target, bool isWinner, List<int> achievementList, LitJson.JsonData replayData, System.Action<NHBattleEnd.ResultData> resultAction, NetworkManager.ConfirmNetworkErrorMethod errorMethod )
		{
			// 通信開始.
			NHBattleEnd.ResultData result = null;
			// The inner callback only captures the result, so the caller's resultAction is
			// deferred until the manager stops running.
			var handler = NHBattleEnd.SetupRequest( target, isWinner, achievementList, replayData, (resData)=>
			{
				result = resData;	// 結果データを保存
			});
			handler.confirmErrorMethod = errorMethod;

			// 通信開始.
			NetworkManager.instance.RegisterClient( handler );
			NetworkManager.instance.StartRequest();

			// 結果待ち.
			while( NetworkManager.instance.IsRunning()==true )
				yield return null;

			// result is still null if Failed ran or if no callback fired before IsRunning turned
			// false.
			resultAction.Invoke( result );

		    yield break;
		}

		static NHBattleEnd SetupRequest( MonoBehaviour target, bool isWinner, List<int> achievementList, LitJson.JsonData replayData, System.Action<NHBattleEnd.ResultData> resultAction )
		{
			return new NHBattleEnd( target, isWinner, achievementList, replayData, resultAction );
		}


		///////////////////////////////////////////////////
		// Response.

		/**
		 *	通信完了.
		 */
		REM_RENLANO_Base Success( string txt )
		{
			// レスポンスデータの作成
			var res = new REM_RENLANO_main_pvp_end();
			res.Init( txt );

			// 通知
			_resultAction( new NHBattleEnd.ResultData(res) );
			return res;
		}

		/**
		 *	通信失敗.
		 */
		void Failed()
		{
			_resultAction( null );
		}
	}
}
