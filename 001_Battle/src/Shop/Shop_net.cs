/*
 * Gives shop screens a polling front end over the shop's network requests. Each Request method
 * sets _isRun to true and clears _netError. It then registers one handler with
 * NetworkManager.instance, whose delegates point back at this object's callbacks, and calls
 * StartRequest. Later the matching success or failure callback sets _isRun back to false, and
 * either stores the returned values or sets _netError and _result. Callers start a request, wait
 * until IsRun returns false, then check IsError and read NetResult or the stored values. All
 * requests share these flags, so if a second request starts before the first finishes, whichever
 * callback arrives first clears _isRun.
 */
using UnityEngine;
using TB_DEBUGDEVICE;

namespace Shop {
	public class Shop_net : MonoBehaviour {

        #region コンストラクタ
        public Shop_net() {}
        #endregion

		///-----------------------------------------

		private bool _isRun = false;

		public bool IsRun(){
			return _isRun;
		}

		///-----------------------------------------

		// エラーかどうか
		protected bool _netError;
		// エラーかどうか
		public bool IsError(){
			return _netError;
		}

		///-----------------------------------------

		// 返ってきた結果
		protected NetworkManager.ResultData _result;
		// 返ってきた結果
		public NetworkManager.ResultData NetResult{
			get{
				return _result;
			}
		}

		///-----------------------------------------
		public int _retChargeMonth = 0;
		public string _retBirthDay = string.Empty;
		/// <summary>
		/// -1 means no transaction: it is set before a settle request and kept on failure, and
		/// success replaces it with the returned transaction id.
		/// </summary>
		protected int _bridgeTransId = -1;
		public int BridgeTransId
		{
			get{
				return _bridgeTransId;
			}
		}
		/// <summary>
		/// These keep copies of the last purchase arguments after RequestAndroidPurchase2 passes
		/// them to its handler.
		/// </summary>
		protected string _purchaseData;
		protected string _dataSignatur;

		protected REM_RENLANO_main_wallet_get_shopevent _campaignData;
		public REM_RENLANO_main_wallet_get_shopevent CampaignData{
			get{
				return _campaignData;
			}
		}

		public bool IsCommonError()
		{
			if(_result != null)
			{
				// Compares ErrorCode against a fixed list of six codes; any other code, or a null
				// _result, gives false.
				if(_result.ErrorCode == "E0000001" || 
				   _result.ErrorCode == "E0000002" || 
				   _result.ErrorCode == "E0000003" || 
				   _result.ErrorCode == "E0000004" || 
				   _result.ErrorCode == "E0000005" || 
				   _result.ErrorCode == "E0000006")
				{
					return true;
				}
			}
			return false;
		}

		///-----------------------------------------------------
		/// game_sync2_extension
		///-----------------------------------------------------
		public void CallExtensionSuccess()
		{
			_isRun = false;
			_netError = false;
		}

		public void CallExtensionFailed(NetworkManager.ResultData res)
		{
			_isRun = false;
			_netError = true;
			_result = res;
		}

		public void RequestExtension()
		{
			// Set before the handler is registered, so IsRun is already true when this method
			// returns.
			_isRun = true;
			_netError = false;

			NetworkManager.instance.RegisterClient(
				new NHandleExtensionRequest(
					this,
					new NHandleExtensionRequest.CallSuccess(CallExtensionSuccess),
					new NHandleExtensionRequest.CallFailed(CallExtensionFailed)));
			NetworkManager.instance.StartRequest();
		}

		///-----------------------------------------------------
		/// game_sync2_loading_ap
		///-----------------------------------------------------
		public void CallRecoverAPSuccess()
		{
			_isRun = false;
			_netError = false;
		}
		
		public void CallRecoverAPFailed(NetworkManager.ResultData res)
		{
			_isRun = false;
			_netError = true;
			_result = res;
		}
		
		public void RequestRecoverAP()
		{
			_isRun = true;
			_netError = false;
			
			NetworkManager.instance.RegisterClient(
				new NHandleRecoverAPRequest(
					this,
					new NHandleRecoverAPRequest.CallSuccess(CallRecoverAPSuccess),
					new NHandleRecoverAPRequest.CallFailed(CallRecoverAPFailed)));
			NetworkManager.instance.StartRequest();
		}

		///-----------------------------------------------------
		/// get_birthday
		///-----------------------------------------------------
		public void CallBithdaySuccess(string birthday, int charge_month)
		{
			_isRun = false;
			_netError = false;
			
			//生年が返ってきてる場合は 年月を保持しておく
			_retBirthDay = birthday;
			_retChargeMonth = charge_month;
		}
		
		public void CallBirthdayFailed(NetworkManager.ResultData res)
		{
			_isRun = false;
			_netError = true;
			_result = res;
		}
		
		/// <summary>
		/// Despite its name, this runs the get_birthday check; the set_birthday call is made by
		/// RequestSetBridgeBirthday.
		/// </summary>
		public void RequestRegistBirthday()
		{
			_isRun = true;
			_netError = false;
			
			// Cleared first, so after a failure these read 0 and empty rather than values from an
			// earlier request.
			_retBirthDay = string.Empty;
			_retChargeMonth = 0;
			
			NetworkManager.instance.RegisterClient(
				new NHandleCheckBirthday(
				this,
				new NHandleCheckBirthday.CallSuccess(CallBithdaySuccess),
				new NHandleCheckBirthday.CallFailed(CallBirthdayFailed)));
			NetworkManager.instance.StartRequest();
		}

		///-----------------------------------------------------
		/// set_birthday
		///-----------------------------------------------------
		public void CallSetBithdaySuccess()
		{
			_isRun = false;
			_netError = false;
		}

		public void CallSetBirthdayFailed(NetworkManager.ResultData res)
		{
			_isRun = false;
			_netError = true;
			_result = res;
		}

		public void RequestSetBridgeBirthday(string birthday)
		{
			_isRun = true;
			_netError = false;
			NetworkManager.instance.RegisterClient(
				new NHandleSetBridgeBirthday(
				this,
				new NHandleSetBridgeBirthday.CallSuccess(CallSetBithdaySuccess),
				new NHandleSetBridgeBirthday.CallFailed(CallSetBirthdayFailed),
				birthday
				));
			NetworkManager.instance.StartRequest();
		}

		///-----------------------------------------------------
		/// main/wallet/get_shopevent
		///-----------------------------------------------------
		public void CallCampaignSuccess(REM_RENLANO_main_wallet_get_shopevent rem)
		{
			_isRun = false;
			_netError = false;
			
			_campaignData = rem;
		}


		public void CallCampaignFailed(NetworkManager.ResultData res)
		{
			_isRun = false;
			_netError = true;
			_result = res;
		}

		public void RequestIsCampaign()
		{
			_isRun = true;
			_netError = false;
			
			NetworkManager.instance.RegisterClient(
				new NHandleIsDiaCampaign(
				this,
				new NHandleIsDiaCampaign.CallSuccess(CallCampaignSuccess),
				new NHandleIsDiaCampaign.CallFailed(CallCampaignFailed)));
			NetworkManager.instance.StartRequest();
		}

		///-----------------------------------------------------
		/// authorize_shopping_item_bridge
		///-----------------------------------------------------
		public void CallSettleSuccess(int transId) {
			_bridgeTransId = transId;
			_isRun = false;
			_netError = false;
		}

		/// <summary>
		/// A failed settle also carries a birthday and a charge month. These overwrite _retBirthDay
		/// and _retChargeMonth, so the caller reads them the same way as the get_birthday results.
		/// </summary>
		public void CallSettleFailed(NetworkManager.ResultData res, string birth_day, int mounth) {
			_bridgeTransId = -1;
			_isRun = false;
			_netError = true;
			_result = res;

            // The device log is written only when a DebugDeviceLogPrint instance exists.
            if (DebugDeviceLogPrint.Inst != null)
            {
                DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("birth : " + birth_day + " charge : " + mounth);
            }

			//主に生年月日系で引っかかってる場合に返ってくる
			_retBirthDay = birth_day;
			_retChargeMonth = mounth;

		}

		public void RequestAndroidBridgePurchase(string itemLocalId)
		{
			_isRun = true;
			_netError = false;
			// Reset so that an id from an earlier settle is not read while this one runs.
			_bridgeTransId = -1;

			NetworkManager.instance.RegisterClient(
				new NHandleSettleRequest(
				this,
				new NHandleSettleRequest.CallSuccess(CallSettleSuccess),
				new NHandleSettleRequest.CallFailed(CallSettleFailed),
				itemLocalId));

			NetworkManager.instance.StartRequest();
		}

		///-----------------------------------------------------
		/// settle
		///-----------------------------------------------------
		public void CallPurchaseSuccess()
		{
			_netError = false;
			_isRun = false;
		}
		
		public void CallPurchaseFailed(NetworkManager.ResultData res)
		{
			_netError = true;
			_isRun = false;
			_result = res;
		}

		/// <summary>
		/// Takes purchase data, its signature and a bridge transaction id, stores the first two in
		/// fields and passes all three to the purchase handler.
		/// </summary>
		public void RequestAndroidPurchase2(string purchase_data, string data_signature , int bridge_trans_id)
		{
			_netError = false;
			_isRun = true;

			_purchaseData = purchase_data;
			_dataSignatur = data_signature;

			NetworkManager.instance.RegisterClient(
				new NHandleAndroidPurchaseRequest(
				this,
				new NHandleAndroidPurchaseRequest.CallSuccess(CallPurchaseSuccess),
				new NHandleAndroidPurchaseRequest.CallFailed(CallPurchaseFailed),
				bridge_trans_id,
				_purchaseData,
				_dataSignatur
				));
			
			NetworkManager.instance.StartRequest();	
		}
	}
}
