/*
 * Requests the replay of one PvP battle log, identified by a log id and a target id, and returns
 * the replay as LitJson data. The constructor writes both ids into the request's pvp_get_replay
 * section before calling setRequestData, and registers Success and Failed on the base handler.
 * StartRequest registers that handler with NetworkManager, starts it and yields once per frame
 * while the manager is running. Success parses the reply into a ResultData and Failed stores null;
 * the stored value reaches the caller's callback only after the wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace PvP
{
	internal class NHGetReplayData : NetworkManager.Handler
	{
		///////////////////////////////////////////////////
		// Member Method.

		public class ResultData : NetworkManager.ResultData
		{
			public LitJson.JsonData			replayData	{ get; private set; }

			//constructor.
			public ResultData( REM_RENLANO_main_pvp_get_replay res ) : base(res)
			{
				// replayData is left null when the response carries no replay, so a non-null
				// ResultData can still have no replay.
				if( res.replay_data!=null )
				{
					replayData = res.replay_data;
				}
			}
		}


		///////////////////////////////////////////////////
		// Member Field.

		System.Action<NHGetReplayData.ResultData> _resultAction;


		///////////////////////////////////////////////////
		// Utility Method.

		/**
		 * コンストラクタ.
		 */
		NHGetReplayData( MonoBehaviour target, int logId, int targetId, System.Action<NHGetReplayData.ResultData> resultAction )
		{
			// リクエスト設定
			base.client = new WWWClient( target, "main/pvp/get_replay" );
			RQM_RENLANO_main_pvp_get_replay reqData = new RQM_RENLANO_main_pvp_get_replay();
			// Both ids are set before setRequestData is called so they are part of the request it
			// applies to the client.
			reqData.pvp_get_replay.setReplayLogId( logId );
			reqData.pvp_get_replay.setReplayTargetId( targetId );
			reqData.setRequestData( ref base.client );
			base.method = new NetworkManager.Method( this.Success );
			base.failed = new NetworkManager.FailedMethod( this.Failed );

			// Reciever.
			_resultAction = resultAction;
		}

		public static IEnumerator StartRequest( MonoBehaviour target, int logId, int targetId, System.Action<NHGetReplayData.ResultData> resultAction, NetworkManager.ConfirmNetworkErrorMethod errorMethod )
		{
			// 通信開始.
			NHGetReplayData.ResultData result = null;
			var handler = NHGetReplayData.SetupRequest( target, logId, targetId, (resData)=>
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

			resultAction.Invoke( result );

		    yield break;
		}

		static NHGetReplayData SetupRequest( MonoBehaviour target, int logId, int targetId, System.Action<NHGetReplayData.ResultData> resultAction )
		{
			return new NHGetReplayData( target, logId, targetId, resultAction );
		}


		///////////////////////////////////////////////////
		// Response.

		/**
		 *	通信完了.
		 */
		REM_RENLANO_Base Success( string txt )
		{
			// レスポンスデータの作成
			var res = new REM_RENLANO_main_pvp_get_replay();
			res.Init( txt );

			// 通知
			_resultAction( new NHGetReplayData.ResultData(res) );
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
