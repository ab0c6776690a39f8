/*
 * Sends gacha and diamond-balance requests to the server and reports each outcome through two
 * fields that callers read afterwards. Each Request method on Gacha_Net clears ErrCode and
 * ControlCode, registers one handler with NetworkManager.instance and then starts the request. The
 * handler builds a WWWClient for its endpoint and parses the response text. On success it writes
 * results into the GachaSceneManager or UserInfo singleton, and in either case it calls
 * CalledNetEnd with the server's error and control codes. A transport failure reports an empty
 * string and -1 instead.
 */
using UnityEngine;
using P31RestKit.GodsReach;
using P31RestKit;
using System;

namespace Gacha
{
	public class Gacha_Net : MonoBehaviour
	{
		/// <summary>
		/// Holds the control code from the most recent CalledNetEnd call; ResetNet puts it back to
		/// 0 before each request, and -1 means a handler's failure path ran.
		/// </summary>
		public int ControlCode = 0;
		public string ErrCode = "E0000000";
		
		public Gacha_Net ()
		{
		}
		
		/// <summary>
		/// Every handler is given this method as its callback, so it runs after the response is
		/// parsed or after a failure and overwrites both fields with that request's result.
		/// </summary>
		public void CalledNetEnd(string Err, int code)
		{
			ErrCode = Err;
			ControlCode = code;
			return;
		}
		
		/// <summary>
		/// Each Request method calls this first, so codes left over from an earlier request are not
		/// mistaken for the new result.
		/// </summary>
		public void ResetNet ()
		{
			ErrCode = "E0000000";
			ControlCode = 0;
			return;
		}
		
		//ガチャ抽選開始
		public void RequestLottery(int nGachaId, int nButtonId, int nCost)
		{
			ResetNet ();
			// The handler must be registered before StartRequest; every Request method keeps this
			// order.
			NetworkManager.instance.RegisterClient (new NHandleGachaLotteryRequest(this , CalledNetEnd, nGachaId, nButtonId));
			NetworkManager.instance.StartRequest();
			return;
		}
		
		//ガチャリクエスト
		public void RequestGachaList()
		{
			ResetNet ();
			NetworkManager.instance.RegisterClient (new NHandleGachaList (this, CalledNetEnd));
			NetworkManager.instance.StartRequest();
		}
		
		//チュートリアルガチャ抽選
		public void RequestTutorialLottery()
		{
			ResetNet ();
			NetworkManager.instance.RegisterClient (new NHandleTutorialGachaLottery (this, CalledNetEnd));
			NetworkManager.instance.StartRequest();
		}
		
		//チュートリアルリスト取得
		public void RequestTutorialGachaList()
		{
			ResetNet ();
			NetworkManager.instance.RegisterClient (new NHandleTutorialGacha (this, CalledNetEnd));
			NetworkManager.instance.StartRequest();
			return;
		}
			
		public void RequestDiaData()
		{
			ResetNet ();
			NetworkManager.instance.RegisterClient (new NHandleDiamondInfomation (this, CalledNetEnd));
			NetworkManager.instance.StartRequest();
			return;
		}
	}


	/// <summary>
	/// Handles the paid lottery: it sends the gacha and button ids, and on success passes the drawn
	/// units to GachaSceneManager and refreshes the paid-coin count.
	/// </summary>
	internal class NHandleGachaLotteryRequest : NetworkManager.Handler
	{
		private int nGachaId;
		private int nButtonId;
		
		public Action<string, int> _callBackEnd = null;
		
		public NHandleGachaLotteryRequest (MonoBehaviour mono, Action< string, int> retCll, int ID, int BTID)
		{
			// The ids are stored before CreateWWWClient runs because that method copies them into
			// the request body; building the client first would send both ids as 0.
			this.nGachaId = ID;
			this.nButtonId = BTID;
			this._callBackEnd = retCll;
			this.client = this.CreateWWWClient (mono);
			this.method = new NetworkManager.Method(this.ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
		}

		private WWWClient CreateWWWClient(MonoBehaviour mono)
		{
			WWWClient client = new WWWClient (mono, "main/gacha/request");
			RQM_RENLANO_main_gacha_request rqclient = new RQM_RENLANO_main_gacha_request ();
			rqclient.gacha_request.setGachaId (this.nGachaId);
			rqclient.gacha_request.setButtonId (this.nButtonId);
			rqclient.setRequestData (ref client);
			
			return client;
		}

		private REM_RENLANO_Base ResponceMethod (string text)
		{

			REM_RENLANO_main_gacha_request remockclient = new REM_RENLANO_main_gacha_request ();
			
			remockclient.Init (text);

			// Scene and user state change only when the server reports success, but the callback
			// below runs either way, so callers must check the codes.
			if (remockclient.isProcessSuccess () == true) {
				
				TBsingletonMonoBehaviour<GachaSceneManager>.Instance.RecvGachaRotteryList (remockclient.gacha_get_unit_list.getList ());
				TBsingletonMonoBehaviour<UserInfo>.Instance.hasPaidCoins = remockclient.hasPaidCoins;
				
			}
			if (_callBackEnd != null) {
				_callBackEnd (remockclient.error_code, remockclient.control_code);
			}
			// The parsed response goes back to NetworkManager, which invoked this method through
			// the Method delegate set in the constructor.
			return (remockclient);
		}

		private void FailedMethod ()
		{
			if (_callBackEnd != null) {
				// A transport failure has no parsed response, so the empty string and -1 stand in
				// for the error and control codes.
				this._callBackEnd (string.Empty, -1);
			}
		}

}


	//ガチャリストクラス
	internal class NHandleGachaList : NetworkManager.Handler
	{
		public Action<string, int> _callBackEnd = null;

		//コンストラクタ
		public NHandleGachaList (MonoBehaviour mono, Action< string, int> retCll)
		{
			this.client = this.CreateWWWClient (mono);
			this.method = new NetworkManager.Method(this.ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			_callBackEnd = retCll;
		}
		
		private WWWClient CreateWWWClient(MonoBehaviour mono)
		{
			WWWClient client = new WWWClient (mono, "main/gacha/get_list");
			RQM_RENLANO_main_gacha_getlist rqclient = new RQM_RENLANO_main_gacha_getlist ();
			rqclient.setRequestData (ref client);

			return client;
		}
		
		//HTTPリクエスト
		private REM_RENLANO_Base ResponceMethod (string text)
		{	
			REM_RENLANO_main_gacha_getlist remockclient = new REM_RENLANO_main_gacha_getlist ();
			
			remockclient.Init (text);
		
			if (remockclient.isProcessSuccess () == true) {

				System.Collections.Generic.List<REM_STRUCT_tab_data> cache = remockclient.gacha_list.getList ();
				// The subtraction comparator sorts tabs in ascending tab_priorities; for
				// priorities 3 and 1 it returns 2, so the tab with 1 comes first.
				cache.Sort (delegate(REM_STRUCT_tab_data a, REM_STRUCT_tab_data x) {
					return a.tab_priorities - x.tab_priorities;
				});
				TBsingletonMonoBehaviour<GachaSceneManager>.Instance.gacha_PickupList = (cache);
				for (int i = 0; i < TBsingletonMonoBehaviour<GachaSceneManager>.Instance.gacha_PickupList.Count; i++) {
					System.Collections.Generic.List<REM_STRUCT_gacha_data> cacheList = TBsingletonMonoBehaviour<GachaSceneManager>.Instance.gacha_PickupList [i].gacha_list;
					// cacheList2 and cacheList refer to the same list, so the sort happens in
					// place and the assignment below stores that same, now sorted, list.
					System.Collections.Generic.List<REM_STRUCT_gacha_data> cacheList2 = cacheList;
					// Within each tab, gachas are sorted the same way by ascending priority.
					cacheList2.Sort (delegate(REM_STRUCT_gacha_data a, REM_STRUCT_gacha_data x) {
						return a.priority - x.priority;
					});
					TBsingletonMonoBehaviour<GachaSceneManager>.Instance.gacha_PickupList [i].gacha_list = cacheList;
				}
			}
			if (_callBackEnd != null) {
				_callBackEnd (remockclient.error_code, remockclient.control_code);
			}
			return (remockclient);
		}

		private void FailedMethod ()
		{
			if (_callBackEnd != null) {
				this._callBackEnd (string.Empty, -1);
			}
		}
	}

	//チュートリアルガチャ抽選
	internal class NHandleTutorialGachaLottery : NetworkManager.Handler
	{
		/// <summary>
		/// Performs the tutorial draw; unlike the paid lottery, it sends no ids.
		/// </summary>
		public Action<string, int> _callback = null;
	
		public NHandleTutorialGachaLottery (MonoBehaviour mono, Action< string, int> cb)
		{
			this.client = this.CreateWWWClient (mono);
			this.method = new NetworkManager.Method(this.ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			this._callback = cb;
		}

		private WWWClient CreateWWWClient(MonoBehaviour mono)
		{
			WWWClient client = new WWWClient (mono, "main/gacha/request_tutorial");
			RQM_RENLANO_main_gacha_requesttutorial rqclient = new RQM_RENLANO_main_gacha_requesttutorial ();
			rqclient.setRequestData (ref client);
			
			return client;
		}
		
		//HTTPリクエスト
		private REM_RENLANO_Base ResponceMethod (string text)
		{	

			REM_RENLANO_main_gacha_requesttutorial remockclient = new REM_RENLANO_main_gacha_requesttutorial ();
			remockclient.Init (text);

			if (remockclient.isProcessSuccess () == true) {
				
				TBsingletonMonoBehaviour<GachaSceneManager>.Instance.RecvGachaRotteryList (remockclient.gacha_get_unit_list.getList ());
				// Besides the drawn units, a successful tutorial draw loads the returned directory
				// into UserInfo and records the next tutorial scene.
				TBsingletonMonoBehaviour<UserInfo>.Instance.SetupDirectory (remockclient.directory);
				
				UserInfo.SetTutorialScene ("TUTORIAL_SESSION_007");
			}
			if (_callback != null) {
				_callback (remockclient.error_code, remockclient.control_code);
			}
			return (remockclient);
		}

		private void FailedMethod ()
		{
			if (_callback != null) {
				this._callback (string.Empty, -1);
			}
		}

	}

	//ダイヤ数取得
	internal class NHandleDiamondInfomation : NetworkManager.Handler
	{
		/// <summary>
		/// Fetches only the diamond information and updates UserInfo.hasPaidCoins; it leaves
		/// GachaSceneManager alone.
		/// </summary>
		public Action<string, int> _callback = null;
		
		public NHandleDiamondInfomation (MonoBehaviour mono, Action< string, int> cb)
		{
			this.client = this.CreateWWWClient (mono);
			this.method = new NetworkManager.Method(this.ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			this._callback = cb;
		}
		
		private WWWClient CreateWWWClient(MonoBehaviour mono)
		{
			WWWClient client = new WWWClient (mono, "main/wallet/get_diamond_info");
			RQM_RENLANO_main_wallet_get_diamond_info rqclient = new RQM_RENLANO_main_wallet_get_diamond_info ();
			rqclient.setRequestData (ref client);
			
			return client;
		}
		
		//HTTPリクエスト
		private REM_RENLANO_Base ResponceMethod (string text)
		{	

			REM_RENLANO_main_wallet_get_diamond_info remockclient = new REM_RENLANO_main_wallet_get_diamond_info ();
			
			remockclient.Init (text);
			
			if (remockclient.isProcessSuccess () == true) {

				TBsingletonMonoBehaviour<UserInfo>.Instance.hasPaidCoins = remockclient.hasPaidCoins;
			}
			if (_callback != null) {
				_callback (remockclient.error_code, remockclient.control_code);
			}
			return (remockclient);
		}
		
		private void FailedMethod ()
		{
			if (_callback != null) {
				// Failure is reported with the same empty string and -1 as the other handlers.
				this._callback (string.Empty, -1);
			}
		}
	}
}
