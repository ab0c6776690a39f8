/*
 * Runs the shop's top screen as a state machine polled each frame. Initialize loads and places the
 * layouts in m_LoadIDList and wires the button handlers, then sets m_state to TOP and _loadEnd so
 * that Main starts polling. The main button handlers act only in TOP, and each moves the state
 * into a dialog, a network request or a web view. Dialog callbacks and Main's polling of m_network
 * then return it to TOP or end the phase. m_state, the two yes-flags and m_currentShopDlg are
 * shared by the click handlers, CreateDialog and Call_EndDlgAnim, so a dialog's answer is read
 * only after CreateDialog has recorded which dialog it is and whether it offered a purchase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Shop
{
	/// <summary>
	/// ショップ：トップ
	/// </summary>
	public class Shop_Top : Shop_Base
	{
		/// <summary>
		/// 状態種別
		/// </summary>
		public enum SHOPTOP_STATE
		{
			NONE,							//なし
			INIT,							//初期化中
			/// <summary>
			/// Idle state: the only state in which the top screen's buttons start anything.
			/// </summary>
			TOP,
			CHECK_BIRTHDAY_NET,             //誕生日確認
			SETTING_BRIDGE,                 //ブリッジ
			REGIST_BRIDGE_WAIT,             //ブリッジ登録待ち
			UNIT_EXTENSION,					//ユニット拡張選択中
			UNIT_EXTENSION_NET,				//ユニット拡張通信中
			RECOVER_AP,						//AP回復選択中
			RECOVER_AP_NET,					//AP回復通信中
			NET_ERROR,						//通信エラー
			NET_ERROR_RETURN,				//通信エラーから戻る
			DISP_DLG,						//ダイアログ表示
			DISP_WEBVIEW,					//WebView表示
			/// <summary>
			/// Set by EndPahse. Main has no case for it and every TOP-guarded handler ignores it,
			/// so the screen stays inert while fading out.
			/// </summary>
			END,
		}

		/// <summary>
		/// Starts in INIT, so clicks are ignored until Initialize finishes and sets TOP.
		/// </summary>
		private SHOPTOP_STATE m_state = SHOPTOP_STATE.INIT;		//ステート

		private MenuCommon.FadeInController m_parentFadeInCtrl;	//フェードインコントローラ
		/// <summary>
		/// Holds the last dialog made by CreateDialog. The extension and AP buttons open a new
		/// dialog only when this is null or inactive, and Call_EndDlgAnim reads the pressed button
		/// from it.
		/// </summary>
		private GameObject m_currentShopDlg;                    //現在開いているショップダイアログ
		/// <summary>
		/// True only when CreateDialog showed the purchasable unit-extension dialog;
		/// Call_EndDlgAnim sends the request only in that case.
		/// </summary>
		private bool m_shopDlg_yesFlag;                 //現在開いているショップダイアログがYESフラグか？
		/// <summary>
		/// Same role as m_shopDlg_yesFlag, for the AP recovery dialog.
		/// </summary>
		private bool m_recoverApDlg_yesFlag;                 //AP回復ダイアログがYESフラグか？

		/// <summary>
		/// Created anew by SettingBirthDayFlow and updated every frame from Main while in
		/// SETTING_BRIDGE.
		/// </summary>
		private RegistAgeBridgeCtrl m_registAgeBridge;
		/// <summary>
		/// Reused when a WebView_Set03 object is found under 2DUI, otherwise created;
		/// OnClickWebViewCloseBtn hides it again.
		/// </summary>
		private GameObject m_webViewObj;																				//webView用のGameObject

		/// <summary>
		/// 利用オブジェクト
		/// </summary>
		private class CObjectIndex
		{
			/// <summary>
			/// Slots in _objList, which follow the order of m_LoadIDList; slot 3 maps to 277, which
			/// Initialize skips, so it stays null.
			/// </summary>
			public const int SHOP_MESSAGE = 0;
			public const int SHOP_BTNLIST = 1;
			public const int SHOP_TOPSET = 2;
			public const int SHOP_DLG001 = 3;
		}
		/// <summary>
		/// UIデータの取得
		/// </summary>
		public override int[] m_LoadIDList
		{
			get
			{
				// A new array is built on every get, and Initialize reads it several times; the
				// order of the four IDs fixes the _objList slots named in CObjectIndex.
				int[] uiList;
				uiList =
					new int[]
					{
						161,
						157,
						158,
						277,
					};

				return uiList;
			}
		}
		/// <summary>
		/// 初期化設定
		/// </summary>
		/// <returns>The init.</returns>
		protected override IEnumerator Initialize()
		{
			//音楽
			brivovio.TBaudio.Play(245);

			//Resourceの管理テーブルの作成
			_objList = new GameObject[m_LoadIDList.Length];
			_tweenList = new List<GameObject>();
			_tweenList.Clear();
			// Clears dialog tracking so the first dialog click starts from no open dialog and no
			// pending purchase answer.
			m_currentShopDlg = null;
			m_shopDlg_yesFlag = false;
			m_recoverApDlg_yesFlag = false;

			/* 各種オブジェクト生成処理 */

			Common.Menu.MultiLoad.UIAssetLoad loadmulti = new Common.Menu.MultiLoad.UIAssetLoad();
			loadmulti.Initialize();

			for( int i = 0; i < m_LoadIDList.Length; i++ )
			{
				int uiLabel = m_LoadIDList[i];

				// Only 161 and 157 are queued for the multi-loader, and only outside editor debug
				// mode; the other IDs are created later from packed objects.
				if( !AttractInput.AttractUserInput.Singleton.IsEditorDebug() ) {
					switch( uiLabel ) {
						case 161:
						case 157:
						{
							loadmulti.AddLoadAsset( uiLabel );
							break;
						}
						default:
						break;
					}
				}
			}
			// Pumps the loader once per frame until it clears _loadStart, so the Find calls below
			// run only after the queued assets exist.
			while( loadmulti._loadStart ) {
				loadmulti.OnUpdate();
				yield return null;
			}
			for( int i = 0; i < m_LoadIDList.Length; i++ ) {
				int uiLabel = m_LoadIDList[i];
				if( uiLabel != 277 ) {
					// 背景（チラシ）がついているレイアウトは後で読み込む

					GameObject seek = GameObject.Find( g_db.UIParam.get_ObjectName( uiLabel ) );
					// An object already in the scene under the table's name is reused. Otherwise
					// 161 and 157 come from the input singleton's table and any other ID from
					// ShopSceneManager's packed objects.
					if( seek == null ) {
						switch( uiLabel ) {
							case 161:
							case 157:
							{
								seek = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable( uiLabel );
								break;
							}
							default:
							{
								seek = ShopSceneManager.instance.InstantiatePackedObject( uiLabel );
								break;
							}
						}
					}
					_objList[i] = seek;
					//メッセージ系のオブジェクトは差し替え
					SetShopTopMessage( _objList[i],uiLabel );
					// Both setup helpers run for every placed ID, and each ignores the IDs it does
					// not handle.
					SetBtnEvent( _objList[i],uiLabel );
				}
			}


			// The navigator sprite is added only when its anchor exists. Profile 504 is also the
			// one whose name SetShopTopMessage shows.
			GameObject navSprite = GameObject.Find( "2DUI/BB_ShopChr_Position_Set01/Chr_001" );
			if( navSprite != null ) {
				int profileId = 504;
				GameObject sro = AttractInput.AttractUserInput.Singleton.CreateSprite( 402, g_db.CharacterProfile.get_evtBaseSprite( profileId ), "Chr_001" );
				UISprite sp = sro.GetComponent<UISprite>();
				if( sp != null ) {
					sp.name = "navi";
					sp.depth = 21;
					sp.width = 512;
					sp.height = 600;
				}
			}

			// Sends the escape input to the same handler as the back button.
			ShopSceneManager.instance._escapeInput = OnClick_ShopTopReturn;
			// TOP and _loadEnd are set last, so Main and the click handlers stay inactive until
			// every object above exists.
			m_state = SHOPTOP_STATE.TOP;
			_loadEnd = true;
		}
		/// <summary>
		/// 通信要求
		/// </summary>
		protected override void PostRequest() {
		}
		/// <summary>
		/// フェードイン後
		/// </summary>
		protected override void PostFadeIn()
		{

		}
		/// <summary>
		/// 開始できるときに実行
		/// </summary>
		/// <returns>The fade in.</returns>
		protected override void StartFadeIn()
		{
			//ステートのフェイズ変更
			_statePhase = STATE_PHASE.FADE_IN;
		}
		/// <summary>
		/// メイン処理
		/// </summary>
		/// <returns>In main.</returns>
		protected override void Main()
		{
			if( !_loadEnd ) return;

			// Each network state waits for m_network to stop running, then branches on IsError.
			// States not listed here (TOP, the dialog states, DISP_WEBVIEW, END) are advanced by
			// callbacks instead.
			switch( m_state ) {
				case SHOPTOP_STATE.CHECK_BIRTHDAY_NET:
				if( !m_network.IsRun() ) {
					if( !m_network.IsError() ) {
						// A non-null birthday result goes straight to the buy layout; a null one
						// opens the age bridge flow first.
						if( m_network._retBirthDay != null ) {
							ShopSceneManager.instance.NextLayout( ShopSceneManager.SHOP_LAYOUT.BUYDIA );
							EndPahse();
						}
						else {
							SettingBirthDayFlow();
							m_state = SHOPTOP_STATE.SETTING_BRIDGE;
						}
					}
					else {
						CheckNetError();
					}
				}
				break;
				case SHOPTOP_STATE.SETTING_BRIDGE:
				// The bridge must be ticked every frame until it reports eventEnd.
				m_registAgeBridge.OnUpdate();
				if( m_registAgeBridge.eventEnd ) {
					if( m_registAgeBridge.getBridgeStatus.registBridge == true ) {
						m_state = SHOPTOP_STATE.REGIST_BRIDGE_WAIT;
						string year = m_registAgeBridge.getBridgeStatus.decideYear;
						// Single-digit months are zero-padded, so a month of "3" sends the year, a
						// hyphen and "03".
						string month = (m_registAgeBridge.getBridgeStatus.decideMonth.Length <= 1) ? "0" + m_registAgeBridge.getBridgeStatus.decideMonth : m_registAgeBridge.getBridgeStatus.decideMonth;
						string birthday = year + "-" + month;
						m_network.RequestSetBridgeBirthday( birthday );
					}
					else {
						// Cancelling the bridge sends no request; it re-enables buttons and
						// returns to TOP.
						AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange( true );
						m_state = SHOPTOP_STATE.TOP;
					}
				}
				break;
				case SHOPTOP_STATE.REGIST_BRIDGE_WAIT:
				if( !m_network.IsRun() ) {
					if( !m_network.IsError() ) {
						ShopSceneManager.instance.NextLayout( ShopSceneManager.SHOP_LAYOUT.BUYDIA );
						EndPahse();
					}
					else {
						CheckNetError();
					}
				}
				break;
				case SHOPTOP_STATE.UNIT_EXTENSION_NET:
				{
					if( !m_network.IsRun() ) {
						if( !m_network.IsError() ) {
							// DISP_DLG is set before the result dialog is built, so no TOP handler
							// runs while it is shown; Call_ResultDlgEndAnim restores TOP.
							m_state = SHOPTOP_STATE.DISP_DLG;
							//ユーザー情報は再取得させて反映させる
							AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
							AttractInput.AttractUserInput.Singleton.IsInput = false;
							// max_unit is read after the header refresh, and the dialog shows it
							// as its only number.
							int extensionNum = UserInfo.Instance.GetUserData().max_unit;
							int[] extension = { extensionNum };
							CreateDlg2( 29,extension,Call_ResultDlgEndAnim );
						}
						else {
							CheckNetError();
						}
					}
				}
				break;
				case SHOPTOP_STATE.RECOVER_AP_NET:
				{
					if( !m_network.IsRun() ) {
						if( !m_network.IsError() ) {
							m_state = SHOPTOP_STATE.DISP_DLG;
							//ユーザー情報は再取得させて反映させる
							AttractInput.AttractUserInput.Singleton.InitHeaderInfo();

							// Shows the same ShopParam limit that CreateDialog compared against
							// the diamond count.
							int recoverPrice = g_db.ShopParam.get_limitNumber( 7 );
							int[] extension = { recoverPrice };
							CreateDlg2( 37,extension,Call_ResultDlgEndAnim );
						}
						else {
							CheckNetError();
						}
					}
				}
				break;
				case SHOPTOP_STATE.NET_ERROR:
				// Waits until the error dialog manager has no registered error, then restores TOP
				// and input.
				if( !ErrorDlgManager.instance.IsRegisteredError() ) {
					EndExtensionNetErrorDialogNoAction( 0 );
				}
				break;
				default:
				break;
			}
		}

		/// <summary>
		/// Picks NET_ERROR, which Main later resolves back to TOP, or NET_ERROR_RETURN, which Main
		/// has no case for. A common error gives NET_ERROR_RETURN.
		/// </summary>
		void CheckNetError() {
			//エラー
			if( m_network.IsCommonError() ) {
				m_state = SHOPTOP_STATE.NET_ERROR_RETURN;
			}
			else {
				m_state = SHOPTOP_STATE.NET_ERROR;
			}
			// Result code 2 overrides the first choice with NET_ERROR_RETURN. The other branch
			// also registers an error dialog whose close callback,
			// EndExtensionNetErrorDialogNoAction, restores TOP and input.
			if( m_network.NetResult.Code == 2 ) {
				m_state = SHOPTOP_STATE.NET_ERROR_RETURN;
			}
			else if( m_network.NetResult.ErrorMessage == string.Empty ) {
				m_state = SHOPTOP_STATE.NET_ERROR_RETURN;
				ErrorDlgManager.instance.SetError( m_network.NetResult.ErrorMessage,4,4,EndExtensionNetErrorDialogNoAction,547 );
			}
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		/// <returns>In main.</returns>
		public override void Finish()
		{
			// Unhooks the escape input so it no longer reaches this screen's handler.
			ShopSceneManager.instance._escapeInput = null;

			if( _objList[CObjectIndex.SHOP_TOPSET] != null ) {
				//General用の場合、PackWindowがDestroyされなくて
				//周辺にダイアログなどが残るツリーを削除
				Destroy( _objList[CObjectIndex.SHOP_TOPSET] );
			}
		}
		/// <summary>
		/// 戻るボタンの設定
		/// </summary>
		/// <returns>In main.</returns>
		protected override void SetupReturenButton()
		{
			//戻るためのUIButtonMessageを再取得して上書き
			UIButtonMessage info = GameObject.Find( "FrontPanel/Main_BackBtn" ).GetComponent<UIButtonMessage>();
			// Retargets the shared back button's message at this component so a press calls
			// OnClick_ShopTopReturn.
			info.target = gameObject;
			info.functionName = "OnClick_ShopTopReturn";
		}

		/// <summary>
		/// Handles only IDs 161 and 157. For 161 it also sets the font and fills the message and
		/// name labels. Both restart their alpha and position tweens from the beginning with no
		/// delay, so a reused object replays its entrance.
		/// </summary>
		protected void SetShopTopMessage( GameObject source,int uiLabel ) {
			if( uiLabel == 161 ) {
				AttractInput.AttractUserInput.Singleton.SettingRodinFont( source );
				Transform candidate = source.transform.Find( "Label_Message" );
				if( candidate != null ) {
					int messageId;
					// The message depends on AppInfo.app_endPurchase, the same flag that makes the
					// buy button show a notice instead of starting the purchase flow.
					if( AppInfo.app_endPurchase ) {
						messageId = 569;
					}
					else {
						messageId = 22;
					}
					int labelMessageId = messageId;
					candidate.GetComponent<UILabel>().text = g_db.UIMessageTable.get_message( labelMessageId );
				}
				candidate = source.transform.Find( "Label_Name" );
				if( candidate != null ) {
					int profileId = 504;
					candidate.GetComponent<UILabel>().text = g_db.CharacterProfile.get_charName( profileId );
				}
				TweenAlpha alpha = source.GetComponent<TweenAlpha>();
				if( alpha != null ) {
					alpha.ResetToBeginning();
					alpha.delay = 0.0f;
					alpha.PlayForward();
				}
				TweenPosition pos = source.GetComponent<TweenPosition>();
				if( pos != null ) {
					pos.ResetToBeginning();
					pos.delay = 0.0f;
					pos.PlayForward();
				}
			}
			else if( uiLabel == 157 ) {
				TweenAlpha alpha = source.GetComponent<TweenAlpha>();
				if( alpha != null ) {
					alpha.ResetToBeginning();
					alpha.delay = 0.0f;
					alpha.PlayForward();
				}
				TweenPosition pos = source.GetComponent<TweenPosition>();
				if( pos != null ) {
					pos.ResetToBeginning();
					pos.delay = 0.0f;
					pos.PlayForward();
				}
			}
		}

		/// <summary>
		/// Only layout 158 has buttons. Each of the three shop buttons gets its click handler and
		/// starts its tweens, and each one with an alpha tween is recorded in _tweenList.
		/// </summary>
		protected void SetBtnEvent( GameObject source,int uiLabel ) {
			if( uiLabel == 158 ) {
				Transform candidate = source.transform.Find( "Btn_ShopTop_001_Set01/Btn_ShopTop_001" );
				if( candidate != null ) {
					UIButton button = candidate.GetComponent<UIButton>();
					if( button != null ) {
						button.onClick.Add( new EventDelegate( OnClick_ShopBtnBuyDia ) );
					}
					TweenAlpha alpha = candidate.GetComponent<TweenAlpha>();
					if( alpha ) {
						alpha.PlayForward();
						_tweenList.Add( candidate.gameObject );
					}
					TweenPosition posTween = candidate.GetComponent<TweenPosition>();
					if( posTween ) {
						posTween.PlayForward();
					}
				}
				candidate = source.transform.Find( "Btn_ShopTop_002_Set01/Btn_ShopTop_002" );
				if( candidate != null ) {
					UIButton button = candidate.GetComponent<UIButton>();
					if( button != null ) {
						button.onClick.Add( new EventDelegate( OnClick_ShopBtnExtensionUnit ) );
					}
					TweenAlpha alpha = candidate.GetComponent<TweenAlpha>();
					if( alpha ) {
						alpha.PlayForward();
						_tweenList.Add( candidate.gameObject );
					}
					TweenPosition posTween = candidate.GetComponent<TweenPosition>();
					if( posTween ) {
						posTween.PlayForward();
					}
				}
				candidate = source.transform.Find( "Btn_ShopTop_003_Set01/Btn_ShopTop_003" );
				if( candidate != null ) {
					UIButton button = candidate.GetComponent<UIButton>();
					if( button != null ) {
						button.onClick.Add( new EventDelegate( OnClick_ShopBtnRecoverAP ) );
					}
					TweenAlpha alpha = candidate.GetComponent<TweenAlpha>();
					if( alpha ) {
						alpha.PlayForward();
						_tweenList.Add( candidate.gameObject );
					}
					TweenPosition posTween = candidate.GetComponent<TweenPosition>();
					if( posTween ) {
						posTween.PlayForward();
					}
				}
				{
					// The two notation buttons only get click handlers; each opens a web view.
					candidate = source.transform.Find( "Btn_Notation" );
					if( candidate != null ) {
						UIButton button = candidate.GetComponent<UIButton>();
						if( button != null ) {
							button.onClick.Add( new EventDelegate( OnClick_Notation ) );
						}
					}
				}
				{
					candidate = source.transform.Find( "Btn_Notation02" );
					if( candidate != null ) {
						UIButton button = candidate.GetComponent<UIButton>();
						if( button != null ) {
							button.onClick.Add( new EventDelegate( OnClick_SettleMent ) );
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears _tweenList, then hands to PlayBack the button list, each direct child of the top
		/// set, and the message object, skipping null slots.
		/// </summary>
		private void PlayReverseAll() {
			_tweenList.Clear();
			if( _objList[CObjectIndex.SHOP_BTNLIST] != null ) {
				PlayBack( _objList[CObjectIndex.SHOP_BTNLIST] );
			}
			if( _objList[CObjectIndex.SHOP_TOPSET] != null ) {
				for( int i = 0; i < _objList[CObjectIndex.SHOP_TOPSET].transform.childCount; i++ ) {
					Transform childList = _objList[CObjectIndex.SHOP_TOPSET].transform.GetChild( i );
					PlayBack( childList.gameObject );
				}
			}
			if( _objList[CObjectIndex.SHOP_MESSAGE] != null ) {
				PlayBack( _objList[CObjectIndex.SHOP_MESSAGE] );
			}
		}
		/// <summary>
		/// Sets END so that every TOP-guarded handler ignores later clicks, then switches the base
		/// phase to fade-out and reverses the tweens.
		/// </summary>
		private void EndPahse() {
			_statePhase = STATE_PHASE.FADE_OUT;
			m_state = SHOPTOP_STATE.END;
			PlayReverseAll();
		}
		/// <summary>
		/// Ignored while input is locked or outside TOP. Input is locked before the return layout
		/// is requested, so a second press does nothing.
		/// </summary>
		protected void OnClick_ShopTopReturn() {
			if( AttractInput.AttractUserInput.Singleton.IsInput ) {
				return;
			}
			if( m_state == SHOPTOP_STATE.TOP ) {
				//終了
				EndPahse();
				AttractInput.AttractUserInput.Singleton.IsInput = true;
				ShopSceneManager.instance.NextLayout( ShopSceneManager.SHOP_LAYOUT.RETURNPAGE );
			}
		}
		protected void OnClick_ShopBtnBuyDia() {
			if( AttractInput.AttractUserInput.Singleton.IsInput ) {
				return;
			}
			if( m_state == SHOPTOP_STATE.TOP ) {
				// When purchasing has ended, the state is parked at NONE so no TOP handler runs
				// until the notice dialog's callback restores TOP.
				if( AppInfo.app_endPurchase ) {
					m_state = SHOPTOP_STATE.NONE;
					CommonDlgCtrl002 cdlg2 = UIToolCommon.CreateCommonDialog();
					cdlg2.CommonDlg02_Initialize( false,570,() => {
						m_state = SHOPTOP_STATE.TOP;
					},true,false,"FADE_SCREEN",1 );
				}
				else {
					//ここに保護者誕生日の処理
					m_state = SHOPTOP_STATE.CHECK_BIRTHDAY_NET;
					// Main's CHECK_BIRTHDAY_NET case picks up the result of this request.
					m_network.RequestRegistBirthday();
				}
			}

		}
		protected void OnClick_ShopBtnExtensionUnit() {
			if( m_state == SHOPTOP_STATE.TOP ) {
				//今、表示されていない場合のみ有効
				if( m_currentShopDlg == null ||
					( m_currentShopDlg && !m_currentShopDlg.activeSelf ) ) {
					// The flag is cleared first; CreateDialog sets it again only for the
					// purchasable dialog.
					m_shopDlg_yesFlag = false;
					m_state = SHOPTOP_STATE.UNIT_EXTENSION;
					CreateDialog( SHOPTOP_STATE.UNIT_EXTENSION );
				}
			}
		}
		protected void OnClick_ShopBtnRecoverAP() {
			if( m_state == SHOPTOP_STATE.TOP ) {
				//今、表示されていない場合のみ有効
				if( m_currentShopDlg == null ||
					( m_currentShopDlg && !m_currentShopDlg.activeSelf ) ) {
					// Same pattern as the extension button, using the AP flag and state.
					m_recoverApDlg_yesFlag = false;
					m_state = SHOPTOP_STATE.RECOVER_AP;
					CreateDialog( SHOPTOP_STATE.RECOVER_AP );
				}
			}
		}

		/// <summary>
		/// ダイアログ作成
		/// </summary>
		private void CreateDialog( SHOPTOP_STATE state ) {
			//ユニット拡張回数ダイアログ
			if( state == SHOPTOP_STATE.UNIT_EXTENSION ) {
				// The extension check has three outcomes, in order: already at the common-key
				// maximum (message 31), too few diamonds (30), or purchasable (23). Only the last
				// sets m_shopDlg_yesFlag.
				int unitExtensionNum = UserInfo.Instance.GetUserData().max_unit;
				int commonKeyMaximumCount = g_db.CommonKeyValue.get_value_int( 40 );
				//ユニットの拡張が上限に達している場合
				if( unitExtensionNum >= commonKeyMaximumCount ) {
					m_shopDlg_yesFlag = false;
					int[] lNumber = new int[] { commonKeyMaximumCount };
					m_currentShopDlg = CreateDlg2( 31,lNumber,Call_EndDlgAnim );
				}
				//所持ダイヤが足りない場合
				else if( g_db.ShopParam.get_limitNumber( 6 ) > UserInfo.Instance.GetDiamond() ) {
					m_shopDlg_yesFlag = false;
					int[] lNumber =
						new int[]
						{
							g_db.ShopParam.get_limitNumber( 5 ),
							UserInfo.Instance.GetUserData().max_unit
						};
					m_currentShopDlg = CreateDlg2( 30,lNumber,Call_EndDlgAnim );
				}
				//購入可能
				else {
					m_shopDlg_yesFlag = true;
					//超え分
					int overNum = g_db.ShopParam.get_limitNumber( 5 );
					int num2 = commonKeyMaximumCount - unitExtensionNum;
					int overRightLeft;
					if( num2 >= overNum ) {
						overRightLeft = overNum;
					}
					else {
						overRightLeft = num2;
					}
					int[] lNumber =
						new int[]
						{
							overRightLeft,
							unitExtensionNum
						};
					m_currentShopDlg = CreateDlg2( 23,lNumber,Call_EndDlgAnim );
				}
			}
			//AP回復ダイアログ
			else if( state == SHOPTOP_STATE.RECOVER_AP ) {
				// AP recovery has three outcomes: AP above its maximum (35), too few diamonds
				// (36), or purchasable (24). AP exactly at the maximum passes the first check.
				int lim01 = g_db.ShopParam.get_limitNumber( 7 );
				//APが上限を超えている場合
				if( UserInfo.Instance.GetAp() > UserInfo.Instance.GetApMax() ) {
					m_recoverApDlg_yesFlag = false;
					int[] lNumbers = new int[] { lim01 };
					m_currentShopDlg = CreateDlg2( 35,lNumbers,Call_EndDlgAnim );
				}
			//所持ダイヤが足りない場合
			else if( g_db.ShopParam.get_limitNumber( 7 ) > UserInfo.Instance.GetDiamond() ) {
					m_recoverApDlg_yesFlag = false;
					int[] lNumbers = new int[] {
						lim01,
						UserInfo.Instance.GetDiamond()
					};
					m_currentShopDlg = CreateDlg2( 36,lNumbers,Call_EndDlgAnim );
				}
				//購入可能
				else {
					m_recoverApDlg_yesFlag = true;
					int[] lNumbers = new int[] {
						lim01,
						UserInfo.Instance.GetDiamond()
					};
					m_currentShopDlg = CreateDlg2( 24,lNumbers,Call_EndDlgAnim );
				}
			}
		}
		//BTNYES_TYPE1ダイアログ
		private GameObject CreateDlg1( int lMessageID,int[] lNumber,CommonDlgCtrl001.CommonDlg_EndCallback cb ) {
			// Builds a type-1 dialog from table object 99, then overwrites its text with the
			// message whose placeholders are filled from lNumber.
			GameObject lobj001 = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable( 99 );
			CommonDlgCtrl001 lcdlg = lobj001.GetComponent<CommonDlgCtrl001>();
			lcdlg.CommonDlg01_Initialize( false,lMessageID,cb,true );
			string mtext = AttractInput.AttractUserInput.Singleton.ExchangeMessageString( g_db.UIMessageTable.get_message( lMessageID ),lNumber );
			lcdlg.SetOverWriteMainText( mtext );
			return lobj001;
		}
		//BTNYES_TYPE2ダイアログ
		private GameObject CreateDlg2( int lMessageID,int[] lNumber,CommonDlgCtrl002.CommonDlg_EndCallback cb ) {
			// Builds every dialog on this screen. The message's placeholders are filled from
			// lNumber, so the array order must match the message.
			CommonDlgCtrl002 lcdlg = UIToolCommon.CreateCommonDialog();
			lcdlg.CommonDlg02_Initialize( false,lMessageID,cb,true,false,"FADE_SCREEN",1 );
			string mtext = AttractInput.AttractUserInput.Singleton.ExchangeMessageString( g_db.UIMessageTable.get_message( lMessageID ),lNumber );
			lcdlg.SetOverWriteMainText( mtext );
			return lcdlg.gameObject;
		}

		//ダイアログ終了アニメ
		protected void Call_EndDlgAnim() {
			//拡張ダイアログが表示状態かどうか？
			if( m_state == SHOPTOP_STATE.UNIT_EXTENSION ) {
				//ユニット拡張ダイアログ

				//閲覧状態に戻す
				m_state = SHOPTOP_STATE.TOP;

				// TOP was restored just above, so a refusal or an information-only dialog simply
				// returns to browsing. Only RIGHT on a purchase dialog sends the request and locks
				// input until Main shows the result.
				if( m_shopDlg_yesFlag == true ) {
					CommonDlgCtrl002 cdlg = m_currentShopDlg.GetComponent<CommonDlgCtrl002>();
					if( cdlg._inputBtnType == CommonDlgCtrl002.INPUTBTN_TYPE.RIGHT ) {
						m_network.RequestExtension();
						m_state = SHOPTOP_STATE.UNIT_EXTENSION_NET;
						//インプットを止める
						AttractInput.AttractUserInput.Singleton.IsInput = true;
						AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange( false );
					}
				}
			}
			else if( m_state == SHOPTOP_STATE.RECOVER_AP ) {
				//AP回復ダイアログ

				//閲覧状態に戻す
				m_state = SHOPTOP_STATE.TOP;

				// Same rule for AP recovery; here the state is set before the request is sent.
				if( m_recoverApDlg_yesFlag == true ) {
					CommonDlgCtrl002 cdlg = m_currentShopDlg.GetComponent<CommonDlgCtrl002>();
					if( cdlg._inputBtnType == CommonDlgCtrl002.INPUTBTN_TYPE.RIGHT ) {
						m_state = SHOPTOP_STATE.RECOVER_AP_NET;
						m_network.RequestRecoverAP();
						//インプットを止める
						AttractInput.AttractUserInput.Singleton.IsInput = true;
						AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange( false );
					}
				}
			}
		}

		//ダイアログ終了アニメ
		protected void Call_ResultDlgEndAnim() {
			// Releases the input lock set in Call_EndDlgAnim once the result dialog closes.
			AttractInput.AttractUserInput.Singleton.IsInput = false;
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange( true );
			m_state = SHOPTOP_STATE.TOP;
		}

		//ダイアログ終了アニメ
		protected void Call_ResultErrorDlg( int inputType ) {
			// Ignores the pressed-button value and only returns to TOP.
			m_state = SHOPTOP_STATE.TOP;
		}

		/// <summary>
		/// Creates a new bridge controller and opens its age dialog; Main then drives it through
		/// SETTING_BRIDGE.
		/// </summary>
		private void SettingBirthDayFlow() {
			m_registAgeBridge = new RegistAgeBridgeCtrl();
			m_registAgeBridge.SetRegistAgeDlg();
		}

		/// <summary>
		/// Common recovery path: Main's NET_ERROR case calls it directly, and the error dialog uses
		/// it as its callback. The argument is ignored.
		/// </summary>
		public void EndExtensionNetErrorDialogNoAction( int num ) {
			m_state = SHOPTOP_STATE.TOP;
			AttractInput.AttractUserInput.Singleton.IsInput = false;
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange( true );
		}

		/// <summary>
		/// Hides layout slots 0 to 2, reuses or creates the web view and opens the URL from
		/// AppInfo, falling back to a fixed address when that is null. DISP_WEBVIEW keeps the TOP
		/// handlers idle until the view is closed.
		/// </summary>
		public void OnClick_Notation() {
			if( AttractInput.AttractUserInput.Singleton.IsInput ) {
				return;
			}
			if( m_state == SHOPTOP_STATE.TOP ) {
				m_state = SHOPTOP_STATE.DISP_WEBVIEW;
				string url = AppInfo.tokutei;

				_objList[ 0 ].SetActive( false );
				_objList[ 1 ].SetActive( false );
				_objList[ 2 ].SetActive( false );

				GameObject gro = GameObject.Find( "2DUI" );
				m_webViewObj = AttractInput.AttractUserInput.Singleton.SearchObject( gro,"WebView_Set03" );
				if( m_webViewObj == null ) {
					m_webViewObj = UIToolCommon.CreateWebViewObject();
				}
				m_webViewObj.SetActive( true );

				if( url == null ) {
					Debug.LogError( "Shop ShouTorihiki URL Null" );
					url = "http://www.game-help.example/help/2016/01/tokutei.html";
				}

				UIToolCommon.CreateWebViewInterFace( m_webViewObj,url,new EventDelegate( OnClickWebViewCloseBtn ),false );
			}
		}

		/// <summary>
		/// Acts only in DISP_WEBVIEW, so a repeated close does nothing. It restores the three
		/// layouts that the opener hid.
		/// </summary>
		protected void OnClickWebViewCloseBtn() {
			if( m_state != SHOPTOP_STATE.DISP_WEBVIEW ) {
				return;
			}
			m_state = SHOPTOP_STATE.TOP;
			UIToolCommon.DeleteWebViewInterface();
			m_webViewObj.SetActive( false );

			_objList[ 0 ].SetActive( true );
			_objList[ 1 ].SetActive( true );
			_objList[ 2 ].SetActive( true );
		}

		/// <summary>
		/// Same flow as OnClick_Notation, using AppInfo.shikinKessai and its own fallback; both
		/// share m_webViewObj and OnClickWebViewCloseBtn.
		/// </summary>
		public void OnClick_SettleMent() {
			if( AttractInput.AttractUserInput.Singleton.IsInput ) {
				return;
			}
			if( m_state == SHOPTOP_STATE.TOP ) {
				m_state = SHOPTOP_STATE.DISP_WEBVIEW;
				string url = AppInfo.shikinKessai;

				_objList[ 0 ].SetActive( false );
				_objList[ 1 ].SetActive( false );
				_objList[ 2 ].SetActive( false );

				GameObject gro = GameObject.Find( "2DUI" );
				m_webViewObj = AttractInput.AttractUserInput.Singleton.SearchObject( gro,"WebView_Set03" );
				if( m_webViewObj == null ) {
					m_webViewObj = UIToolCommon.CreateWebViewObject();
				}
				m_webViewObj.SetActive( true );

				if( url == null ) {
					Debug.LogError( "Shop Kessai URL Null" );
					url = "http://www.game-help.example/help/2016/01/shikin.html";
				}

				UIToolCommon.CreateWebViewInterFace( m_webViewObj,url,new EventDelegate( OnClickWebViewCloseBtn ),false );
			}
		}
	}
}
