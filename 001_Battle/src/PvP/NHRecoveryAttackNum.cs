/*
 * Asks the server to recover the PvP attack count; no parameters are set on the request, and the
 * reply is returned as the base NetworkManager.ResultData. StartRequest creates the handler
 * through SetupRequest, registers it with NetworkManager, starts the request and waits one frame
 * at a time until IsRunning is false. Success parses the response and stores a ResultData through
 * the captured lambda, while Failed stores null. The stored value is passed to the caller's
 * resultAction after the wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace PvP
{
	/**
	 * 対戦許可回数回復処理
	 */
	internal class NHRecoveryAttackNum : NetworkManager.Handler
	{
		///////////////////////////////////////////////////
		// Member Field.

		System.Action<NetworkManager.ResultData> _resultAction;


		///////////////////////////////////////////////////
		// Utility Method.

		/**
		 * コンストラクタ.
		 */
		NHRecoveryAttackNum( MonoBehaviour target, System.Action<NetworkManager.ResultData> resultAction )
		{
			// リクエスト設定
			base.client = new WWWClient( target, "main/pvp/recovery_attack_num" );
			RQM_RENLANO_main_pvp_recovery_attack_num reqData = new RQM_RENLANO_main_pvp_recovery_attack_num();
			reqData.setRequestData( ref base.client );
			base.method = new NetworkManager.Method( this.Success );
			base.failed = new NetworkManager.FailedMethod( this.Failed );

			// Reciever.
			_resultAction = resultAction;
		}

		public static IEnumerator StartRequest( MonoBehaviour target, System.Action<NetworkManager.ResultData> resultAction, NetworkManager.ConfirmNetworkErrorMethod errorMethod )
		{
			// 通信開始.
			NetworkManager.ResultData result = null;
			var handler = NHRecoveryAttackNum.SetupRequest( target, (resData)=>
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

		static NHRecoveryAttackNum SetupRequest( MonoBehaviour target, System.Action<NetworkManager.ResultData> resultAction )
		{
			return new NHRecoveryAttackNum( target, resultAction );
		}


		///////////////////////////////////////////////////
		// Response.

		/**
		 *	通信完了.
		 */
		REM_RENLANO_Base Success( string txt )
		{
			// レスポンスデータの作成
			var res = new REM_RENLANO_main_pvp_recovery_attack_num();
			res.Init( txt );

			// 通知
			_resultAction( new NetworkManager.ResultData(res) );
			// The parsed response is returned to the base handler's method delegate after the
			// callback has already received it.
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
