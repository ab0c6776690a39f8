/*
 * Drives the diamond shop screen as a polled state machine. Initialize builds the list window once
 * the store inventory is in, PostRequest starts the campaign request, and Main advances one state
 * each time the shared network object is idle. Loading runs CAMPAIGN_NET then BIRTHDAY_NET into
 * LIST. A pack click runs SETTLE_NET, STORE and PURCHASE_NET, and every path ends in a dialog or
 * in NET_ERROR, which returns to LIST through EndDlg. Button input stays off from the click until
 * EndDlg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Shop
{
	/// <summary>
	/// ショップ：ダイヤ購入. Lists the store's diamond packs, shows the campaign banner
	/// (get_shopevent) and the monthly limit for the registered age (get_birthday); a pack is bought
	/// as authorize (android_before) → store → settle (android_main).
	/// </summary>
	public class Shop_BuyDia : Shop_Base
	{
		enum BUYDIA_STATE { INIT, CAMPAIGN_NET, BIRTHDAY_NET, LIST, SETTLE_NET, STORE, PURCHASE_NET, NET_ERROR, DISP_DLG, END }

		const int LIST_WINDOW = 280;	// packed: the list window (Grid, Label_Limit, Campaign_Banner)
		const int DIA_BUTTON = 283;		// packed: one pack button (BuyDiaCtrl)
		const int MSG_PURCHASE_FAILED = 571, MSG_PURCHASE_DONE = 572, MSG_MONTHLY_OVER = 573, MSG_LIMIT = 574, MSG_NO_LIMIT = 575;

		BUYDIA_STATE m_state = BUYDIA_STATE.INIT;
		/// <summary>
		/// Set when the authorize step fails with a birthday in the reply. NET_ERROR reads it to
		/// choose between the monthly-over dialog and a plain return to the list.
		/// </summary>
		bool m_settleRefused;

		public override int[] m_LoadIDList
		{
			get { return new int[] { LIST_WINDOW }; }
		}

		protected override IEnumerator Initialize()
		{
			_objList = new GameObject[m_LoadIDList.Length];
			_tweenList = new List<GameObject>();

			// The store's list must be in before the buttons are made.
			while( !PurchaseInterface.Inst.InventryRequestEnd() ) {
				yield return null;
			}
			GameObject win = ShopSceneManager.instance.InstantiatePackedObject( LIST_WINDOW );
			_objList[0] = win;
			AttractInput.AttractUserInput.Singleton.SettingRodinFont( win );
			win.transform.Find( "Campaign_Banner" ).gameObject.SetActive( false );
			Transform grid = win.transform.Find( "Grid" );
			for( int n = 0; n < PurchaseInterface.Inst.ItemCount(); n++ ) {
				ShopDiaParam dia = new ShopDiaParam();
				dia.clientId = n;
				dia.itemIndex = PurchaseInterface.Inst.ItemProductId( n );
				dia.price = PurchaseInterface.Inst.ItemPrice( n );
				dia.priceCurrencyCode = PurchaseInterface.Inst.ItemCurrencyCode( n );
				dia.priceMicros = PurchaseInterface.Inst.ItemPriceMicro( n );
				dia.priceSymbol = PurchaseInterface.Inst.ItemCurrencySymbol( n );
				// Products the master data does not know are not sold.
				if( PurchaseInterface.Inst.GetPlattformParamLabel( dia.itemIndex ) == (int)ShopManager.ErrorCode.PRODUCT_ERROR ) {
					continue;
				}
				GameObject btn = ShopSceneManager.instance.InstantiatePackedObject( DIA_BUTTON );
				btn.name = "Dia_" + n;
				btn.transform.parent = grid;
				btn.AddComponent<BuyDiaCtrl>().DiaBtnInitialize( dia, OnClick_Dia );
			}
			ShopSceneManager.instance._escapeInput = OnClickReturn;
			_loadEnd = true;
		}

		protected override void PostRequest()
		{
			m_state = BUYDIA_STATE.CAMPAIGN_NET;
			m_network.RequestIsCampaign();
		}

		protected override void Main()
		{
			// Each state reads the result of the request the previous state issued, so nothing
			// advances while a request is in flight.
			if( !_loadEnd || m_network.IsRun() ) return;

			switch( m_state ) {
				case BUYDIA_STATE.CAMPAIGN_NET:
				// A running campaign is reported as app_result 1, its text as the result message.
				REM_RENLANO_main_wallet_get_shopevent ev = m_network.CampaignData;
				// The banner stays hidden when the request failed or no campaign runs; the
				// birthday request follows either way.
				if( !m_network.IsError() && ev != null && ev.app_result == REM_RENLANO_Base.REM_APPRESULT_SUCCESS ) {
					Transform banner = _objList[0].transform.Find( "Campaign_Banner" );
					banner.gameObject.SetActive( true );
					UIToolCommon.SetLabelText( banner.Find( "Label_Campaign" ), ev.app_result_message );
				}
				m_state = BUYDIA_STATE.BIRTHDAY_NET;
				m_network.RequestRegistBirthday();
				break;

				case BUYDIA_STATE.BIRTHDAY_NET:
				// A positive limit fills the label with the limit and the month's charge. A limit
				// of 0, including one from an unreadable birthday, shows the no-limit text.
				if( !m_network.IsError() ) {
					int limit = MonthlyLimit();
					string text = limit > 0
						? AttractInput.AttractUserInput.Singleton.ExchangeMessageString( g_db.UIMessageTable.get_message( MSG_LIMIT ), new int[] { limit, m_network._retChargeMonth } )
						: g_db.UIMessageTable.get_message( MSG_NO_LIMIT );
					UIToolCommon.SetLabelText( _objList[0].transform.Find( "Label_Limit" ), text );
				}
				m_state = BUYDIA_STATE.LIST;
				break;

				case BUYDIA_STATE.SETTLE_NET:
				if( !m_network.IsError() ) {
					m_state = BUYDIA_STATE.STORE;
					// The store is asked only after the server authorized the product;
					// m_buyProduct holds the id chosen in OnClick_Dia.
					PurchaseInterface.Inst.BuyRequest( m_buyProduct );
				}
				else {
					// A refusal for the age limit sends back the birthday: the limit dialog follows
					// the server's error dialog.
					m_settleRefused = !string.IsNullOrEmpty( m_network._retBirthDay );
					m_state = BUYDIA_STATE.NET_ERROR;
				}
				break;

				case BUYDIA_STATE.STORE:
				if( PurchaseInterface.Inst.IsRequestEnd() ) {
					// When the store reports state 2, the screen moves on to settle, sending the
					// store's purchase data, the signature and the bridge transaction id from the
					// authorize step.
					if( PurchaseInterface.Inst.PurchaseProcess_State == 2 ) {
						m_state = BUYDIA_STATE.PURCHASE_NET;
						m_network.RequestAndroidPurchase2( PurchaseInterface.GetPurchase(), PurchaseInterface.GetSignature(), m_network.BridgeTransId );
					}
					else {
						// Not paid (cancelled or failed in the store): the shop's own message.
						CreateDlg( MSG_PURCHASE_FAILED, null );
					}
				}
				break;

				case BUYDIA_STATE.PURCHASE_NET:
				if( !m_network.IsError() ) {
					AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
					CreateDlg( MSG_PURCHASE_DONE, null );
				}
				else {
					m_settleRefused = false;
					m_state = BUYDIA_STATE.NET_ERROR;
				}
				break;

				case BUYDIA_STATE.NET_ERROR:
				// Waits while ErrorDlgManager still holds a registered error. After that, a
				// refusal opens the monthly-over dialog through ShopSceneManager, and anything
				// else goes straight back to the list.
				if( !ErrorDlgManager.instance.IsRegisteredError() ) {
					if( m_settleRefused ) {
						ShopSceneManager.instance.CallErrorDlgManager_MonthlyOver();
					}
					else {
						EndDlg();
					}
				}
				break;
			}
		}

		string m_buyProduct;

		protected void OnClick_Dia( ShopDiaParam dia )
		{
			// Clicks count only in LIST, so a second tap during a purchase or a dialog is dropped.
			if( m_state != BUYDIA_STATE.LIST ) return;
			// When app_endPurchase is set, a dialog replaces the purchase and the state stays
			// DISP_DLG until the dialog closes.
			if( AppInfo.app_endPurchase ) {
				CreateDlg( 570, null );
				return;
			}
			m_buyProduct = dia.itemIndex;
			m_state = BUYDIA_STATE.SETTLE_NET;
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange( false );
			m_network.RequestAndroidBridgePurchase( dia.itemIndex );
		}

		// Monthly limit for the registered age: under 16 row 1, under 20 row 2, otherwise none (0).
		int MonthlyLimit()
		{
			string birth = m_network._retBirthDay;
			int year, month;
			// The year is read from the first four characters and the month from the two at index
			// 5. Anything shorter or non-numeric counts as no limit.
			if( string.IsNullOrEmpty( birth ) || birth.Length < 7 || !int.TryParse( birth.Substring( 0, 4 ), out year ) || !int.TryParse( birth.Substring( 5, 2 ), out month ) ) {
				return 0;
			}
			DateTime now = DateTime.Now;
			// Age counts whole years by month only: a current year 16 after the birth year, with a
			// current month before the birth month, gives 15 and takes row 1.
			int age = now.Year - year - ( now.Month < month ? 1 : 0 );
			return age < 16 ? g_db.ShopParam.get_limitNumber( 1 ) : age < 20 ? g_db.ShopParam.get_limitNumber( 2 ) : 0;
		}

		/// <summary>
		/// 月額上限超過ダイアログ (ShopSceneManager.CallErrorDlgManager_MonthlyOver).
		/// </summary>
		public void CreateWin_ShopDialog_001()
		{
			CreateDlg( MSG_MONTHLY_OVER, new int[] { MonthlyLimit(), m_network._retChargeMonth } );
		}

		void CreateDlg( int messageId, int[] numbers )
		{
			// DISP_DLG stops both clicks and Main, so each dialog is made only once; its close
			// callback EndDlg restores the list.
			m_state = BUYDIA_STATE.DISP_DLG;
			CommonDlgCtrl002 dlg = UIToolCommon.CreateCommonDialog();
			dlg.CommonDlg02_Initialize( false, messageId, EndDlg, true, false, "FADE_SCREEN", 1 );
			if( numbers != null ) {
				dlg.SetOverWriteMainText( AttractInput.AttractUserInput.Singleton.ExchangeMessageString( g_db.UIMessageTable.get_message( messageId ), numbers ) );
			}
		}

		void EndDlg()
		{
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange( true );
			m_state = BUYDIA_STATE.LIST;
		}

		protected override void OnClickReturn()
		{
			if( m_state != BUYDIA_STATE.LIST ) return;
			m_state = BUYDIA_STATE.END;
			_statePhase = STATE_PHASE.FADE_OUT;
			AllPlayReverseObject();
			ShopSceneManager.instance.NextLayout( ShopSceneManager.SHOP_LAYOUT.TOP );
		}

		public override void Finish()
		{
			// The escape handler is cleared before the base finishes, so the back key no longer
			// reaches this screen.
			ShopSceneManager.instance._escapeInput = null;
			base.Finish();
		}
	}
}
