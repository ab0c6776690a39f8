/*
 * Drives the shop scene. Awake registers the singleton, makes sure an AttractUserInput object
 * exists, shows a fade screen and creates a Shop_net object. The Start coroutine then waits for
 * the platform, input and purchase services, loads the asset ids, builds the common menu UI and
 * queues the top layout. Update does nothing until Start ends in UPDATE state. From then on,
 * UpdateLayout adds one Shop_Base component at a time to this GameObject, passes it the shared
 * Shop_net, and adds the next queued layout only after the current one has destroyed itself.
 * UnloadShopData is hooked to the scene-move event, so leaving the scene tears down the UI and
 * unloads the bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.MemoryGuard;
using Common.Menu.MultiLoad;
using brivovio;
using m2d;

namespace Shop
{
	public class ShopSceneManager : MonoBehaviour
	{
		/// <summary>
		/// Signature of the handler held in _escapeInput.
		/// </summary>
		public delegate void CallEscapeInput();

		/// <summary>
		/// Scene state read by Update: NONE while Start is still loading, UPDATE for normal
		/// running, RETURNPAGE to leave for the Mypage scene; INIT is handled as a no-op.
		/// </summary>
		public enum SHOP_STATE : int
		{
			NONE = -1,
			INIT = 0,
			UPDATE,
			RETURNPAGE,
		}

		/// <summary>
		/// Layout requests queued by NextLayout: TOP and BUYDIA each add a Shop_Base subclass,
		/// RETURNPAGE switches the scene state, and NONE means nothing is queued.
		/// </summary>
		public enum SHOP_LAYOUT : int
		{
			NONE = -1,
			TOP = 0,
			BUYDIA,
			RETURNPAGE,
			MAX,
		}

		/// <summary>
		/// Set in Awake and cleared in OnDisable, so instance is null before Awake and after the
		/// manager is disabled.
		/// </summary>
		static ShopSceneManager m_self;
		static public ShopSceneManager instance
		{
			get{return m_self;}
		}

		/// <summary>
		/// The active layout component; Unity's overloaded null check turns true once the layout
		/// runs Destroy(this), and that is what lets UpdateLayout add the next one.
		/// </summary>
		private Shop_Base m_shopLayout;
		private Shop_net m_network;

		/// <summary>
		/// Builds a new array on each read, so callers cannot change the list; Start queues each of
		/// these ids on UIAssetLoad.
		/// </summary>
		private int[] m_loadId
		{
			get
			{
				return new int[]
				{
					360,	//gui_prm_shop_fnt0
					361,	//gui_prm_shop_gfx0
					362,	//gui_prm_shop_img0
					166,	//ui_prm_shop_base01
					341,	//gui_prm_tutorial_dlg_img0
					342,	//gui_prm_title_menu_icon0
					343,	//gui_prm_title_menu_img0
					400,	//ui_prm_shop_packed_table
					401,	//ui_prm_shop_anim_effect
					402,	//ui_prm_shop_effect
					276,	// ui_prm_shop_Top

					357,	//MonthlyShop画像
					358,	//MonthlyShop画像
					359,	//MonthlyShop画像
					157,
					4307,       // ui_prm_menu_titlegrp(ページング、戻るボタンで使用）
				};
			}
		}

		// シーン終了時に削除するデータ
		private int[] m_deleteId
		{
			// Ids unloaded by UnloadShopData, each one only if IsLoaded reports it as loaded.
			get
			{
				return new int[]
				{
					360,	//gui_prm_shop_fnt0
					361,	//gui_prm_shop_gfx0
					362,	//gui_prm_shop_img0
					166,	//ui_prm_shop_base01
					400,	//ui_prm_shop_packed_table
					401,	//ui_prm_shop_anim_effect
					402,	//ui_prm_shop_effect
					276,	// ui_prm_shop_Top

					357,	//MonthlyShop画像
					358,	//MonthlyShop画像
					359,	//MonthlyShop画像
					157,
					161,
					4307,       // ui_prm_menu_titlegrp(ページング、戻るボタンで使用）
				};
			}
		}

		/// <summary>
		/// Stays NONE while Start runs, so Update ignores input and layout requests until loading
		/// finishes.
		/// </summary>
		SHOP_STATE m_state = SHOP_STATE.NONE;
		/// <summary>
		/// Pending layout request, reset to NONE once UpdateLayout has acted on it.
		/// </summary>
		SHOP_LAYOUT m_layoutKind = SHOP_LAYOUT.NONE;

		// パックテーブル
		private GameObject m_packed = null;

		//フェードアウト
		private MenuCommon.FadeOutController m_FadeOutCtrl;

		/// <summary>
		/// Called by Update on Escape only while a layout is active; if it is null, the call is
		/// skipped.
		/// </summary>
		public CallEscapeInput _escapeInput;

		private void Awake()
		{
			m_self = this;

			// Reuses an existing AttractUserInput object found by name and instantiates the prefab
			// only when none exists, renaming the clone so later Find calls match it.
			GameObject obj = GameObject.Find("AttractUserInput");
			if( obj == null ){
				GameObject go = Instantiate(Resources.Load("Prefabs/AttractUserInput"), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
				go.name = "AttractUserInput";
			}

			// フェードインセット
			AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 90, 1.0f,"FADE_SCREEN");

			m_shopLayout = null;

			//ネットワーククラス生成
			GameObject net_obj = new GameObject();
			net_obj.name = "Shop_Net";
			// This single Shop_Net object is shared by every layout through SetNetPtr.
			m_network = net_obj.AddComponent<Shop_net>() as Shop_net;
		}

		void OnDisable()
		{
			m_self = null;
		}

		/// <summary>
		/// Each wait loop yields one frame per check, so nothing below runs before the platform
		/// instance, the input singleton and the purchase interface are all ready.
		/// </summary>
		IEnumerator Start()
		{
			// APIインスタンス初期化待ち
			while( !BrivoVioInstance.Instance.IsInitialize() ){
				yield return null;
			}

			while (AttractInput.AttractUserInput.Singleton == null)
			{
				yield return null;
			}

			// オンラインストア待ち
			while (!PurchaseInterface.Inst.IsInitialized())
			{
				yield return null;
			}
			//購入可能にする
			PurchaseInterface.Inst.ActivateItem();

			// オブジェLoad後（ローディングチップスロード、非表示に）
			AttractInput.AttractUserInput.Singleton.LoadWithTips();

			// アウトゲーム初期化、下層でLoadHeaderウインドウが動いているのでヘッダーの非表示ロジック入れない処理化
			AttractInput.AttractUserInput.Singleton.Initialize();
			AttractInput.AttractUserInput.Singleton.IsInput = false;

			// マルチロードクラス生成
			UIAssetLoad multiload = new UIAssetLoad();
			multiload.Initialize();
			for(int i=0 ;i<m_loadId.Length; i++)
			{
				multiload.AddLoadAsset( m_loadId[i] );
			}

			// 挿入されるUIに使用するAssetBundleを追加ロード
			while( multiload._loadStart ){
				multiload.OnUpdate();
				yield return null;
			}

			// 共通で使用するUIを生成
			Common.Menu.CommonMoveScene._moveSceneEvent += UnloadShopData;	// シーン遷移で最後に呼ばれるデリゲートメソッド
			UIToolCommon.CreateMainStatusWindow();			//ステータスドロワー下地
			UIToolCommon.ShopMoveEnavle( false);			//ステータスドロワー下地のダイヤ購入ボタン無効化
			UIToolCommon.CreateBackBtn();					//戻るボタン
			UIToolCommon.CreateBackBtnHeader();				//戻るボタンヘッダー
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(166)); // ショップ設定

			GameObject menuwindow = UIToolCommon.CreateMainMenuWindow();
			menuwindow.GetComponentInChildren<MenuControl>().Initialize( true);
			menuwindow.GetComponentInChildren<MenuControl>().current = MenuControl.MENUSCENE.SHOP;

			//右上の帯の情報を読み込み(既読情報が必要)
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();

			//背景
			GameObject bgObj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable( 166 );
            //Bg_001を探して画像を入れる
            Transform bgbody = bgObj.transform.Find("Bg_001");
            // If Bg_001 or its UISprite is missing, the background keeps its default sprite.
            if (bgbody)
            {
                UISprite sp = bgbody.GetComponent<UISprite>();
                if (sp)
                {
                    sp.atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(362);
                    sp.spriteName = "Bg_Scenario_002";
                }
            }

			//　ショップトップUIオブジェクトをインスタンス化
			m_packed = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable( 276 );
			AttractInput.AttractUserInput.Singleton.SettingRodinFont(m_packed);

			//　全てのアニメ内容を非表示に
			for(int count=0;  count < m_packed.transform.childCount; count++)
			{
				// Every child of the packed table is hidden; InstantiatePackedObject later pulls
				// objects out of it by cut.
				Transform chT = m_packed.transform.GetChild(count);
				chT.gameObject.SetActive(false);
			}

			// Only queues TOP; the Shop_Top component is added by the first Update in UPDATE
			// state, after this coroutine finishes.
			NextLayout( SHOP_LAYOUT.TOP ); // 初期表示レイアウト

			// 充足率100%まで待つ
			yield return StartCoroutine( AttractInput.AttractUserInput.Singleton.WaitStopLoading() );

			// フェードアウト削除
			AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
			// Setting UPDATE last keeps Update idle for the whole loading sequence.
			m_state = SHOP_STATE.UPDATE;
		}

		private void Update()
		{
			switch( m_state )
			{
				case SHOP_STATE.INIT:
					break;

				case SHOP_STATE.UPDATE:
				{
					//Shop下層においてエスケープキーを押したら元のページへ戻る動作は上層のUpdate関数で処理

					if( ( m_shopLayout != null ) && TBinput.GetKeyDown(TBinput.KEYPAGE.DEFAULT, KeyCode.Escape) )
					{
						// Escape is routed to _escapeInput only when a layout exists; the handler
						// decides what going back means.
						if( _escapeInput != null ){
							_escapeInput();
						}
					}
					UpdateLayout();
				}
				break;

				// 戻るボタン
				case SHOP_STATE.RETURNPAGE:
				{
					// マイページに戻る
					Common.Menu.CommonMoveScene.MoveScene("Mypage");
				}
				break;
			}
		}

		/// <summary>
		/// 挿入ライアウト更新
		/// </summary>
		private void UpdateLayout()
		{
			//---------------------------------------------
			// レイアウト変更
			if( m_shopLayout != null ){
				// Returns while a layout is active, so a queued request waits until that layout
				// destroys itself.
				return;
			}

			// Set only by the cases that added a component; for NONE, MAX or other values,
			// m_layoutKind is left as it is.
			bool bLayoutEnd = false;
			switch( m_layoutKind )
			{
				case SHOP_LAYOUT.TOP  :		//ショップトップ
					m_shopLayout = this.gameObject.AddComponent<Shop_Top>();
					m_shopLayout.SetNetPtr( m_network );
					bLayoutEnd = true;
					break;

				case SHOP_LAYOUT.BUYDIA:		//ダイヤを購入
					m_shopLayout = this.gameObject.AddComponent<Shop_BuyDia>();
					m_shopLayout.SetNetPtr( m_network );
					bLayoutEnd = true;
					break;

				case SHOP_LAYOUT.RETURNPAGE :	//前のページへ戻るボタン
					// Changes the scene state instead of adding a layout, so Update calls
					// MoveScene("Mypage") from the next frame on.
					m_state = SHOP_STATE.RETURNPAGE;
					m_layoutKind = SHOP_LAYOUT.NONE;
					break;
			}
			if( bLayoutEnd == true ){
				m_layoutKind = SHOP_LAYOUT.NONE;
			}

			//---------------------------------------------

		}

		//============================================================================================================
		/// <summary>
		/// 次の挿入ライアウトを設定
		/// </summary>
		public void NextLayout( SHOP_LAYOUT layout )
		{
			// Only records the request, and UpdateLayout acts on it once no layout is active; a
			// second call before then overwrites the first.
			m_layoutKind = layout;
		}

		//============================================================================================================
		/// <summary>
		/// 設定されているパックテーブル内のオブジェクトを取得操作
		/// </summary>
		public GameObject InstantiatePackedObject( int cut  )
		{
			// Null until Start has created the packed table, so calls made earlier return null.
			if( m_packed != null )
			{
				GameObject t_retobj = AttractInput.AttractUserInput.Singleton.SearchInGameUIInstatiate(m_packed, cut, false);
		        return t_retobj;
    		}

            return null;
		}

        //============================================================================================================
	    /// <summary>
	    /// ダイヤ購入画面で月額上限超過のエラー画面を出す
	    /// </summary>
	    public void CallErrorDlgManager_MonthlyOver()
        {
            // Layouts are added to this GameObject, so a Shop_BuyDia is found only while that
            // layout exists; otherwise nothing happens.
            Shop_BuyDia BuyDia = m_shopLayout.GetComponent<Shop_BuyDia>();
            
            if(BuyDia != null)
                BuyDia.CreateWin_ShopDialog_001();
    	}

		public void UnloadShopData()
		{
			// A fade screen covers the teardown.
			AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 90, 1.0f,"FADE_SCREEN");
			// 生成したオブジェクトの削除
			GameObject CanvasUI = GameObject.Find("2DUI");
			if( CanvasUI )
			{
				// Object.Destroy is deferred to the end of the frame, so childCount and the child
				// indices stay stable while this loop runs.
				for( int i=0;i<CanvasUI.transform.childCount;i++ )
				{
					Transform ap1_t = CanvasUI.transform.GetChild( i );
					// Keeps the two cameras, FrontPanel and dlgPanel; every other child of 2DUI is
					// destroyed.
					if( ap1_t.name != "Camera" && ap1_t.name != "FrontPanel" && ap1_t.name != "dlgPanel" && ap1_t.name != "FrontCamera" ){
						GameObject ap2_G = ap1_t.gameObject;
						UnityEngine.Object.Destroy( ap2_G );
					}
				}
			}
			for( int i=0;i<m_deleteId.Length;i++ )
			{
				// Both the texture list and the bundle object are unloaded for each id still
				// loaded; other ids are skipped.
				if( AttractInput.AttractUserInput.Singleton.IsLoaded(  m_deleteId[i] ) ){
					AttractInput.AttractUserInput.Singleton.GetUIBundle().TextureListUnload( m_deleteId[i] );
					AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload( m_deleteId[i] );
				}
			}
		}
	
	}	// class ShopSceneManager

} // namespace Shop
