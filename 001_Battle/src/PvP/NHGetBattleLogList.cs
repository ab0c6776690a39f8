/*
 * Fetches the PvP battle log list from the server and converts each returned entry into a
 * BattleLogData. StartRequest builds the handler through SetupRequest, registers it with
 * NetworkManager, starts the request and polls IsRunning once per frame. Success parses the
 * response text, wraps it in ResultData and stores it in a local captured by the lambda; Failed
 * stores null instead. After the manager stops, the caller's resultAction is invoked once with
 * that local.
 */
using System.Collections;
using UnityEngine;


namespace PvP
{
	internal class NHGetBattleLogList : NetworkManager.Handler
	{
		///////////////////////////////////////////////////
		// Member Method.

		public class ResultData : NetworkManager.ResultData
		{
			public BattleLogData[]				Value{ get; private set; }

			//constructor.
			public ResultData( REM_RENLANO_main_pvp_get_log_list res ) : base(res)
			{
				// A null pvp_log_list yields an empty array rather than a null Value, so Value can
				// be iterated without a null check. For example, three entries give a
				// three-element array in the response's order.
				var battleLogDataList = new System.Collections.Generic.List<BattleLogData>();
				if( res.pvp_log_list!=null )
				{
					foreach( var pvp_log_data in res.pvp_log_list )
					{
						var logData = new BattleLogData( pvp_log_data );
						battleLogDataList.Add( logData );
					}
				}
				Value = battleLogDataList.ToArray();
			}
		}


		///////////////////////////////////////////////////
		// Member Field.

		System.Action<NHGetBattleLogList.ResultData> _resultAction;


		///////////////////////////////////////////////////
		// Utility Method.

		/**
		 * コンストラクタ.
		 */
		NHGetBattleLogList( MonoBehaviour target, System.Action<NHGetBattleLogList.ResultData> resultAction )
		{
			// リクエスト設定
			base.client = new WWWClient( target, "main/pvp/get_log_list" );
			RQM_RENLANO_main_pvp_get_log_list reqData = new RQM_RENLANO_main_pvp_get_log_list();
			reqData.setRequestData( ref base.client );
			base.method = new NetworkManager.Method( this.Success );
			base.failed = new NetworkManager.FailedMethod( this.Failed );

			// Reciever.
			_resultAction = resultAction;
		}

		public static IEnumerator StartRequest( MonoBehaviour target, System.Action<NHGetBattleLogList.ResultData> resultAction, NetworkManager.ConfirmNetworkErrorMethod errorMethod )
		{
			// 通信開始.
			NHGetBattleLogList.ResultData result = null;
			var handler = NHGetBattleLogList.SetupRequest( target, (resData)=>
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

			// Null here means Failed ran or no response was stored; otherwise Value holds the
			// converted logs.
			resultAction.Invoke( result );

		    yield break;
		}

		static NHGetBattleLogList SetupRequest( MonoBehaviour target, System.Action<NHGetBattleLogList.ResultData> resultAction )
		{
			return new NHGetBattleLogList( target, resultAction );
		}


		///////////////////////////////////////////////////
		// Response.

		/**
		 *	通信完了.
		 */
		REM_RENLANO_Base Success( string txt )
		{
			// レスポンスデータの作成
			var res = new REM_RENLANO_main_pvp_get_log_list();
			res.Init( txt );

			// 通知
		    _resultAction( new NHGetBattleLogList.ResultData(res) );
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
