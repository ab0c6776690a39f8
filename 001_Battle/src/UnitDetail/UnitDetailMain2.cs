/*
 * Shows a detail screen for one unit: it loads UI bundles and, for units with an attribute, a 3D
 * model, then builds the screen and runs a state machine on _step until it closes. Start is a
 * coroutine that reads the selected unit from UnitComposeManager, loads assets, wires buttons and
 * ends in UPDATE. Update polls that state each frame for Escape, network completion, the weapon
 * gauge animation and the timed teardown. Click handlers mostly act only in UPDATE, so changing
 * _step is what blocks input during requests and animations. Network callbacks only store results,
 * and Update reads them once NetworkManager stops running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using QuestDataDefine;
using System.Linq;
using Master;
using brivovio;
using AttractInput;

namespace UnitDetail
{
	/// <summary>
	/// One instance drives one unit's detail screen from load to teardown, then destroys its own
	/// GameObject in the END state.
	/// </summary>
	public class UnitDetailMain2 : TBmonoBehaviour
	{
		public delegate void CallEndDetaiReturn();
		public delegate void CallEscapeInput();

		/// <summary>
		/// The value in _step picks the branch Update runs, and most click handlers compare against
		/// it before acting.
		/// </summary>
		public enum DETAIL_STATE
		{
			NONE = 0,
			INIT,
			UPDATE,
			DISP_CHARA,
			
			UNIT_LOCKNET,			//ユニットのロックネット中
		
			DISP_WEPLVUP_DLG,		//武器レベルアップ確認中
			NET_WEPLVUP,			//武器レベルアップネット中
			NET_WEPLVUP_ERROR,		//武器レベルアップネットエラー
			WEPLVUP_ANIM,
			WEPLVUP_ANIM_WAIT,
			WEPLVUP_DISAPPEAR_WAIT,

			END,
		}

		/// <summary>
		/// Holds the bundle ids of the character illustration. They are filled in Start only when
		/// the unit has a positive atlas id, and UnloadCharacterUIData uses them to release the
		/// bundles.
		/// </summary>
		public struct ST_CHARA_UIDATA
		{
			public int _texId;
			public int _alphaTexId;
			public int _atlasId;
		}

		const int BodyEffect0_id = 357;
		const int BodyEffect1_id = 358;
		const int BodyEffect2_id = 359;
		const int BodyEffectObject_id = 164;
		const int UnitDetailBase_id = 215;
		const int WeaponLvUpPopup_id = 89;
		const int Compose_Weapon_Submit_ID = 246;

		/// <summary>
		/// Starts as NONE, Start sets INIT before loading and UPDATE at the end, and Update does
		/// nothing in NONE or INIT.
		/// </summary>
		DETAIL_STATE _step = DETAIL_STATE.NONE;
		TBtime _timer;

		ST_CHARA_UIDATA _charaui;


		GameObject _detailObject;
		GameObject _bodyEffectObject;
		GameObject _weaponLvUp_Dlg;
		UIButton _lvupButton;
		GameObject _charaModel;

		public bool isGachaPosition = false;

		protected int _currentUniqueId;
		protected int _currentUnitId;
		protected int _listType;
		protected bool _isDirectory = false;
		protected bool _isOpenDirectory = false;
		public UnitDataInfo.UnitClassData _currentUnitClassData;

		/// <summary>
		/// Set false when a lock or weapon request starts and true in its success or failure
		/// callback; Update itself decides completion from NetworkManager.IsRunning.
		/// </summary>
		protected bool _endNet = true;
		protected bool _disableWeapnLvUp = false;
		/// <summary>
		/// Read only once, in SettingInputEvent during Start, so it must be set before Start
		/// reaches that point.
		/// </summary>
		public bool isWeaponLvUpEnable = true;

		public CallEndDetaiReturn endCall = null;
		UnitDetailLayout _layout;

		public GameObject rwp{ get{ return _detailObject; } }
		/// <summary>
		/// Index 0 is the attack ratio, 1 defense and 2 critical. The gauge animation raises the
		/// before values one point at a time until they match the after values.
		/// </summary>
		protected int[] _wepbeforeVal = null;
		protected int[] _wepafterVal = null;
		protected Gacha.UnitDataLoad _modelLoader = null;

		public void UnitDetailParam(bool flg){
			_disableWeapnLvUp = flg;
		}
		protected bool _uiloadEnd = false;
		protected bool _wepLvMaxFlg = false;

		Battle.ColliderHandle.HitCallback _modelClickColliderCB = null;
		Common.Unit.UnitVoiceController _voice;
		TBaudio.Handle _sound_Handle;
		public CallEscapeInput _escapeInput;
		NetworkManager.ResultData _failedResultData;
		Common.Menu.MultiLoad.UIAssetLoad _assetLoader;
		bool _isNoUnloadUnitModel;
		GameObject _offscreenObject;
		Action _onCharaNormalCallBack;
		/// <summary>
		/// Read in Start before the first yield to decide whether the body effect bundles are
		/// queued and created, so it has to be set before Start runs.
		/// </summary>
		bool _useBodyEffect;
		string _headerText = string.Empty;

		public bool UseBodyEffect{
			get{ return _useBodyEffect; }
			set{ _useBodyEffect = value; }
		}

		public Common.Unit.UnitVoiceController Voice{ get{ return _voice; } }

		/// <summary>
		/// The order matters: loaders and layout exist before anything else, the selected unit is
		/// read before the load list is built, and the detail UI is built only after every queued
		/// asset finishes loading.
		/// </summary>
		IEnumerator Start(){
			_wepbeforeVal = new int[3];
			_wepafterVal = new int[3];

			_assetLoader = new Common.Menu.MultiLoad.UIAssetLoad ();
			_assetLoader.Initialize ();

			_layout = new UnitDetailLayout ();
			_charaui = new ST_CHARA_UIDATA ();
			_layout.Initialize (this);
			
			_timer = new TBtime ();
			
			_step = DETAIL_STATE.INIT;
			if (_modelLoader == null) {
				var loaderobj = new GameObject();
				loaderobj.name = "UnitDataLoad";
				_modelLoader = loaderobj.AddComponent<Gacha.UnitDataLoad>();
			}
			
			AttractUserInput.Singleton.Load ();

			// Fills the unique id, unit id, list type, directory flag and class data by reference.
			// Lock and weapon level-up later act only when _listType is 0.
			ComposeMgr.UnitComposeManager.Instance.GetCurrentTouch( ref _currentUniqueId ,ref _currentUnitId ,ref _listType ,ref _isDirectory ,ref _currentUnitClassData );
			_isOpenDirectory = ComposeMgr.UnitComposeManager.Instance.GetCurrentTouchIsOpenDirectory ();

			List<int> loadlist = new List<int> ();
			//光
			if( UseBodyEffect ){
				loadlist.Add( BodyEffect0_id );
				loadlist.Add( BodyEffect1_id );
				loadlist.Add( BodyEffect2_id );

				loadlist.Add( BodyEffectObject_id );
			}

			loadlist.Add( (int)AttractionBundleId.CREATEUNIT_CLASSIFIER_CATALOG );
			loadlist.Add( (int)AttractionBundleId.CREATEUNIT_ELEMENT_CATALOG );
			loadlist.Add( (int)AttractionBundleId.CREATEUNIT_UNITID_CATALOG );
			loadlist.Add (UnitDetailBase_id);
			loadlist.Add (WeaponLvUpPopup_id);
			loadlist.Add (Compose_Weapon_Submit_ID);
			int unitType = g_db.UnitParam.get_type (_currentUnitId);
			//無属性ユニット以外のみ
			_isNoUnloadUnitModel = false;
			// Only units whose type is not NONATTRIBUTE get a 3D model, and CallBack_ModelLoaded
			// may run while this coroutine is still in INIT.
			if (unitType != (int)UnitGroup.NONATTRIBUTE) {
				_isNoUnloadUnitModel = true;
				_modelLoader.AddModelLoad (_currentUnitId, new Gacha.UnitDataLoad.CallModel_LoadEnd (CallBack_ModelLoaded));
			}

			_charaui._atlasId = g_db.UnitParam.get_atlasBundleLabel( _currentUnitId );
			// A positive atlas id means the unit has an illustration. Its texture, alpha texture
			// and atlas are queued, and the unload is hooked to the scene-move event so they are
			// released even if the screen is left another way; END removes the hook.
			if( 0 < _charaui._atlasId ){
				_charaui._texId = g_db.UIParam.get_atlasComponent( _charaui._atlasId ,(int)QuestDataDefine.ATLAS_COMPONENT_INDEX.RESOURCE );			//テクスチャリソース
				_charaui._alphaTexId = g_db.UIParam.get_atlasComponent( _charaui._atlasId ,(int)QuestDataDefine.ATLAS_COMPONENT_INDEX.ALPHA_TEXTURE );	//透過テクスチャリソース
				
				loadlist.Add( _charaui._texId );
				loadlist.Add( _charaui._alphaTexId );
				loadlist.Add( _charaui._atlasId );
				
				Common.Menu.CommonMoveScene._moveSceneEvent += UnloadCharacterUIData;
			}

			_voice = Common.Unit.UnitVoiceController.CreateController ( gameObject ,_currentUnitId ,null );
			_sound_Handle = TBaudio.GetInitializeHandle ();

			for (int i = 0; i < loadlist.Count; i++) {
				_assetLoader.AddLoadAsset (loadlist[i]);
			}

			// OnUpdate is pumped once per frame until the loader clears _loadStart.
			while (_assetLoader._loadStart) {
				_assetLoader.OnUpdate ();
				yield return null;
			}
			// The callback must be registered before Start leaves INIT, because SetupModelLoad
			// waits for that, then hands _modelClickColliderCB to the collider and never
			// re-reads it.
			if ( _modelClickColliderCB == null) {
				RegisterModelClickCallback(OnClickUnitModel);
			}
			_detailObject = AttractUserInput.Singleton.CreateObjectFromTable (UnitDetailBase_id);
			AttractUserInput.Singleton.SettingRodinFont (_detailObject);

			// This camera is what the tab handlers switch on and off, and SetupModelLoad uses it
			// as the target camera for clicks on the model.
			_offscreenObject = AttractUserInput.Singleton.SearchObject (_detailObject, "frontDetailCamera");
			if ((bool)_offscreenObject) {
				var cameraSetting = _offscreenObject.GetComponent<Common.CameraAspectSetting> ();
				if (cameraSetting == null) {
					cameraSetting = _offscreenObject.AddComponent<Common.CameraAspectSetting> ();
				}
			}

			_layout.SettingInit (_detailObject);
			SettingInputEvent ();
			// SettingInputEvent attaches the button handlers, then SettingFirstInit sets the
			// starting tab and chooses which lock button is visible.
			SettingFirstInit ();
			//無属性ユニットのセッティング
			if (IsUnAttributedUnit ()) {
				_layout.UnAttributedUnitSetting ();
			}
			//光
			if( UseBodyEffect ){
				_bodyEffectObject = AttractUserInput.Singleton.CreateObjectFromTable( BodyEffectObject_id );
			}

			//ユニットモデルの透過処理
			if (0 < _charaui._atlasId) {
				float ratio;
				// Uses the same ratios as SetupModelLoad and CallUILoadEnd: 1.0 when
				// _isOpenDirectory is set and 0.25 otherwise.
				if (_isOpenDirectory) {
					ratio = 1.0f;
				} else {
					ratio = 0.25f;
				}
				_layout.SetCharacterNormal (ratio);
			}

			GameObject backObj = UIToolCommon.CreateBackBtn ();
			UIToolCommon.CreateBackBtnHeader ();
			UIToolCommon.CreateBackBtnHeader ();

			// The current header is saved so that END can put it back.
			_headerText = AttractUserInput.Singleton.GetHeaderText();
			AttractUserInput.Singleton.SetHeaderText( g_db.UIMessageTable.get_header( (int)AttractionUIMessageTable.UNIT_STATUS ) );
            //ユニットステータス
			UIButtonMessage returnBtnMess 	= backObj.GetComponent<UIButtonMessage>();
			returnBtnMess.target 			= this.gameObject;
			returnBtnMess.functionName 		= "OnClickReturn";
			_escapeInput  = OnClickReturn;
			
			AttractUserInput.Singleton.StopLoading ();
			// OnClickReturn refuses to run while IsInput is true, so input has to be released here
			// before the screen can close.
			AttractUserInput.Singleton.IsInput = false;	
			
			// Both branches enter UPDATE. Without an illustration, OnClickReturn passes its UPDATE
			// and IsInput checks straight away and starts the 0.6 second close.
			if( 0 < _charaui._atlasId ){
				_step = DETAIL_STATE.UPDATE;
			}else{
				_step = DETAIL_STATE.UPDATE;
				OnClickReturn ();
			}
		}
		void PlayUnitDetailVoice(){
			// The handle is stored so that OnClick_FullIllustPageClose can stop this voice.
			_sound_Handle = _voice.Play( (int)UnitVoiceType.DETAIL );
		}
		/// <summary>
		/// Reads the atlas id from master data again, applies the same dimming ratio as Start, and
		/// marks the UI load as ended.
		/// </summary>
		void CallUILoadEnd(){
			int atlasId = g_db.UnitParam.get_atlasBundleLabel( _currentUnitId );
			if( 0 < atlasId ){
				float ratio;
				if (_isOpenDirectory) {
					ratio = 1.0f;
				} else {
					ratio = 0.25f;
				}
				_layout.SetCharacterNormal (ratio);
			}
			_uiloadEnd = true;
		}

		void Update(){
			// Per-frame driver. Each network state waits for NetworkManager to stop running, and
			// each animation state waits on its timer or layout query before moving on.
			switch( _step ){
			case DETAIL_STATE.NONE:    break;
			case DETAIL_STATE.INIT:    break;
			case DETAIL_STATE.UPDATE:
				// In UPDATE the delegate is OnClickReturn, and in DISP_CHARA it is
				// OnClick_FullIllustPageClose.
				if( TBinput.GetKeyDown( TBinput.KEYPAGE.DEFAULT , KeyCode.Escape ) ){
					if (_escapeInput != null) {
						_escapeInput();
					}
				}
				break;

			case DETAIL_STATE.DISP_CHARA:
				if( TBinput.GetKeyDown( TBinput.KEYPAGE.DEFAULT , KeyCode.Escape ) ){
					if (_escapeInput != null) {
						_escapeInput();
					}
				}
				_layout.OnUpdateScaleUpIllust ();
				break;


			//ユニットロック
			case DETAIL_STATE.UNIT_LOCKNET:
				// After the lock request stops, success returns to UPDATE and shows the lock or
				// unlock button from the unit's Locked value. A failure with an empty ErrorCode
				// raises a generic error and moves to NONE. Other errors leave _step unchanged.
				if( !NetworkManager.instance.IsRunning () ){
					if( ErrorDlgManager.instance.IsRegisteredError() ||
					   _failedResultData != null ){
						if (_failedResultData != null && _failedResultData.ErrorCode == string.Empty) {
							ErrorDlgManager.instance.SetError (string.Empty , 2 ,3 ,null );
							_step = DETAIL_STATE.NONE;
						}
					}else{
						_step = DETAIL_STATE.UPDATE;
						if( UnitDataInfo.GetUnitData( _currentUniqueId ).Locked != 0 ){
							_layout.LockObjectActive( true );
							_layout.UnLockObjectActive( false );
						}else{
							_layout.LockObjectActive( false );
							_layout.UnLockObjectActive( true );
						}
					}
				}
				break;
			case DETAIL_STATE.DISP_WEPLVUP_DLG:
				break;
			case DETAIL_STATE.NET_WEPLVUP:
				// A failure with result Code 4 sets the error dialog's callback to
				// EndWeaponLvUpAnim, which is the path back to UPDATE. Every error branch first
				// moves to NONE, and success starts WeaponLvUpSuccessEvent.
				if( !NetworkManager.instance.IsRunning () ){
					if( ErrorDlgManager.instance.IsRegisteredError() ||
					   _failedResultData != null ){
						if (_failedResultData != null && _failedResultData.ErrorCode == string.Empty) {
							ErrorDlgManager.instance.SetError (string.Empty , 2 ,3 ,null );
						} else if (_failedResultData != null && _failedResultData.Code == 4) {
							ErrorDlgManager.instance.SetOverWrideCallBack (EndWeaponLvUpAnim);
						}
						_step = DETAIL_STATE.NONE;
					}else{
						WeaponLvUpSuccessEvent();
					}
				}
				break;

			case DETAIL_STATE.WEPLVUP_ANIM:
				_timer.Update();
				// On each 1 second tick, the first stat in attack, defense, critical order whose
				// before value is below its after value gains one point on the gauge. For example,
				// before {3,5,2} and after {4,5,3} raise attack on tick one, critical on tick two,
				// and finish on tick three.
				if( _timer.Signal() ){
					int levelUpIndex = -1;
					int valueIndex = -1;
					if( _wepbeforeVal[0] < _wepafterVal[0] ) {
						levelUpIndex = 0;
						valueIndex = 0;
					}
					else if( _wepbeforeVal[1] < _wepafterVal[1] ){
						levelUpIndex = 1;
						valueIndex = 1;
					}
					else if( _wepbeforeVal[2] < _wepafterVal[2] ){
						levelUpIndex = 2;
						valueIndex = 2;
					}

					//上がってる値を見つけていたら描画
					if ( levelUpIndex != -1 && valueIndex != -1  ) {
						_layout.AddWeaponRatioGauge(levelUpIndex , ++_wepbeforeVal[valueIndex ] );
						_timer.StartTime( 1.0f );
					}else{
						// At max level a common dialog is shown, and otherwise the submit effect
						// object is spawned; both are then awaited in WEPLVUP_ANIM_WAIT.
						if( _wepLvMaxFlg ){
							CommonDlgCtrl002 dlg = UIToolCommon.CreateCommonDialog ();
							dlg.CommonDlg02_Initialize( false ,( int )AttractionUIMessageTable.WEAPON_LVUP_DIALOG , null ,true ,false ,"FADE_SCREEN" ,1 );
						}else{
							var obj = AttractUserInput.Singleton.CreateObjectFromTable( Compose_Weapon_Submit_ID );
						}
						_step = DETAIL_STATE.WEPLVUP_ANIM_WAIT;
					}
				}
				break;
			case DETAIL_STATE.WEPLVUP_ANIM_WAIT:
				// Once the wait ends, the effect spawned from Compose_Weapon_Submit_ID is found
				// through its table object name and destroyed.
				if ( CheckEndLevelUpWait() ) {
					_step = DETAIL_STATE.WEPLVUP_DISAPPEAR_WAIT;
					_layout.DisableWeaponLevelUpAnim();
					string anineName = g_db.UIParam.get_ObjectName(Compose_Weapon_Submit_ID);
					GameObject submitObject = GameObject.Find(anineName);
					if ((bool)submitObject) {
						GameObject.Destroy(submitObject);
					}
				}
				break;
			case DETAIL_STATE.WEPLVUP_DISAPPEAR_WAIT:
				// EndWeaponLvUpAnim brings the state back to UPDATE once the disappear animation
				// reports it has ended.
				if ( _layout.IsEndLevelUpAnimDisAppear() ) {
					EndWeaponLvUpAnim( 0 );
					_layout.DisAbleLevelUpFont();
				}
				break;

			case DETAIL_STATE.END:
				_timer.Update();
				// Teardown runs once the 0.6 second timer from OnClickReturn fires. It unhooks the
				// scene event, calls endCall, then destroys the effects, loader, model, spawned
				// unit objects and the detail UI.
				if( _timer.Signal() ){
					Common.Menu.CommonMoveScene._moveSceneEvent -= UnloadCharacterUIData;
					if (endCall != null)
						endCall ();

					if( (bool)_bodyEffectObject )
						GameObject.Destroy( _bodyEffectObject );

					if( (bool)_modelLoader ){
						GameObject.Destroy( _modelLoader.gameObject );
					}

					// When isGachaPosition is false, the scene-wide ModelSet object is removed.
					// When it is true, only this screen's own model is removed.
					if( isGachaPosition == false ){
						GameObject modelset = GameObject.Find ("ModelSet");
						if ((bool)modelset) {
							GameObject.Destroy (modelset);
						}
					} else if ((bool)_charaModel) {
						GameObject.Destroy (_charaModel);
					}

					GameObject createUnitPass =  GameObject.Find( "CommonUnitObjectCreator" );
					if( (bool)createUnitPass ){
						for (int i = 0; i < createUnitPass.transform.childCount; i++) {
							Transform trans = createUnitPass.transform.GetChild (i);
							GameObject.Destroy (trans.gameObject);
						}
					}
					GameObject.Destroy( _detailObject );
					AttractUserInput.Singleton.IsInput = false;	
					_step = DETAIL_STATE.NONE;
					// The header is restored only when a non-empty one was saved in Start.
					if (_headerText != string.Empty) {
						AttractUserInput.Singleton.SetHeaderText (_headerText);
					}
					// Unity's Destroy takes effect at the end of the frame, so
					// UnloadCharacterUIData on the next line still runs on this component.
					GameObject.Destroy( gameObject );
					UnloadCharacterUIData();
				}
				break;
			}
		}
		/// <summary>
		/// Accepted only in UPDATE with IsInput false. It locks input for the close delay and stops
		/// any pending model load.
		/// </summary>
		public void OnClickReturn(){
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			
			if( AttractUserInput.Singleton.IsInput ){
				return ;
			}
			
			_step = DETAIL_STATE.END;
			_timer.StartTime( 0.6f );
			AttractUserInput.Singleton.IsInput = true;
			if( (bool)_modelLoader )
				_modelLoader.StopLoad();
		}
		public void OnClick_StatusTab(){
			// The tabs are ignored outside UPDATE and for NONATTRIBUTE units. The status tab turns
			// on the offscreen camera and re-shows the model if it is hidden.
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			if( IsUnAttributedUnit() )
				return;
			_offscreenObject.SetActive( true );
			_layout.TabActive( UnitDetailLayout.ACTIVE_TAB.STATUS );

			if( (bool)_charaModel &&
			   ! IsUnitVisibility() ){
				SetUnitVisibility( true );
			}
		}

		public void OnClick_SkillTab(){
			// The skill and weapon tabs turn off the offscreen camera and hide the model's
			// renderers and shadows.
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			if( IsUnAttributedUnit() )
				return;
			_offscreenObject.SetActive( false );
			_layout.TabActive( UnitDetailLayout.ACTIVE_TAB.SKILL );

			if( (bool)_charaModel ){
				SetUnitVisibility(false);
			}

		}
		public void OnClick_WeaponTab(){
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			if( IsUnAttributedUnit() )
				return;
			_offscreenObject.SetActive( false );
			_layout.TabActive( UnitDetailLayout.ACTIVE_TAB.WEAPON );

			if( (bool)_charaModel ){
				SetUnitVisibility(false);
			}
		}

		public void OnClick_WeaponLvUpBtn(){
			// Moves to DISP_WEPLVUP_DLG, where Update waits with no action; the flow leaves that
			// state only through RequestUnitWeaponBuildUp or EndWeaponLvUpAnim.
			if( _disableWeapnLvUp )
				return;
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			if( _listType != 0 ){
				return;
			}
			_weaponLvUp_Dlg = new GameObject();
			WeaponLevelUpDlgCreate lvUpDlg = _weaponLvUp_Dlg.AddComponent<WeaponLevelUpDlgCreate>();
			lvUpDlg.Initialize( WeaponLvUpPopup_id );
			lvUpDlg.CreateDlg();
			
			_step = DETAIL_STATE.DISP_WEPLVUP_DLG;
		}
		public void OnClick_Lock(){
			// Lock and unlock send the same request, and after it completes the UNIT_LOCKNET
			// branch decides the shown button from the unit's Locked value.
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			if( _listType != 0 ){
				return;
			}
			RequestUnitLock();
		}
		
		public void OnClick_Unlock(){
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			if( _listType != 0 ){
				return;
			}
			RequestUnitLock();
		}
		
		public void OnClick_Scale(){
			// The detail voice plays immediately when SetInitilizedCallback returns true. The
			// screen then switches to the full illustration, and Escape is redirected to close it.
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			if( _voice != null && _voice.SetInitilizedCallback( PlayUnitDetailVoice ) ){
				PlayUnitDetailVoice();
			}

			//表示切替
			_offscreenObject.SetActive( false );
			_escapeInput = OnClick_FullIllustPageClose;
			_step = DETAIL_STATE.DISP_CHARA;
			_layout.CharaIllustFullActive( true );
			
			if ((bool)_charaModel) {
				SetUnitVisibility(false);
			}
		}
		
		public void OnClick_CharaNormal(){
			// Reached through the UIButtonMessage that SettingInputEvent adds to the illustration,
			// and forwards to the action set by RegisterCharaNormalCallback.
			if( _step != DETAIL_STATE.UPDATE ){
				return;
			}
			if (_onCharaNormalCallBack != null) {
				_onCharaNormalCallBack ();
			}
		}
		public void OnClick_CharaLarge(){
			if( _step != DETAIL_STATE.DISP_CHARA ){
				return;
			}
		}
		
		public void OnClick_FullIllustPageClose(){
			// Returns to UPDATE and restores Escape to OnClickReturn. The offscreen camera and the
			// model come back only when the status tab is active, and the voice is stopped.
			if( _step != DETAIL_STATE.DISP_CHARA ){
				return;
			}
			_step = DETAIL_STATE.UPDATE;
			_escapeInput = OnClickReturn;
			if (_layout.CheckActiveTab () == (int)UnitDetailLayout.ACTIVE_TAB.STATUS) {
				_offscreenObject.SetActive (true);
			}
			_layout.CharaIllustFullActive( false );
			TBaudio.Stop (_sound_Handle);

			if ((bool)_charaModel &&
			    _layout.CheckActiveTab() == (int)UnitDetailLayout.ACTIVE_TAB.STATUS &&
			   !IsUnitVisibility ()) {
				SetUnitVisibility(true);
			}
		}
		
		public void SetEndCallReturn( CallEndDetaiReturn call ){
			endCall = call;
		}
		
		/// <summary>
		/// The lock buttons appear only for list type 0 outside the directory, and exactly one of
		/// the two is visible, chosen by the unit's current lock flag.
		/// </summary>
		void SettingFirstInit(){


			_layout.CharaIllustFullActive (false);
			_layout.TabActive (UnitDetailLayout.ACTIVE_TAB.STATUS);
			if (_listType == 0 && !_isDirectory) {
				//Lock&UnlockBtnどちらを表示するか
				if (UnitDataInfo.GetLocked (_currentUniqueId)) {
					_layout.LockObjectActive (true);
					_layout.UnLockObjectActive (false);
				} else {
					_layout.LockObjectActive (false);
					_layout.UnLockObjectActive (true);
				}
			} else {
				_layout.Lock_n_UnLockObjectActive (false);
			}
		}
		
		/// <summary>
		/// Each control is found by name inside _detailObject before its click delegate is added.
		/// The enlarge button is enabled only when _isOpenDirectory is set.
		/// </summary>
		void SettingInputEvent(){
			GameObject obj = AttractUserInput.Singleton.SearchObject (_detailObject, "tab_unitdetail_status_a");
			SetButtonEvent (obj, new EventDelegate (OnClick_StatusTab));
			
			obj = AttractUserInput.Singleton.SearchObject (_detailObject, "tab_unitdetail_EQUIP_a");
			SetButtonEvent (obj, new EventDelegate (OnClick_WeaponTab));
			
			obj = AttractUserInput.Singleton.SearchObject (_detailObject, "tab_unitdetail_SKILL_a");
			SetButtonEvent (obj, new EventDelegate (OnClick_SkillTab));
			
			obj = AttractUserInput.Singleton.SearchObject (_detailObject, "btn_unlocked");
			SetButtonEvent (obj, new EventDelegate (OnClick_Unlock));
			
			obj = AttractUserInput.Singleton.SearchObject (_detailObject, "btn_locked");
			SetButtonEvent (obj, new EventDelegate (OnClick_Lock));
			
			obj = AttractUserInput.Singleton.SearchObject (_detailObject, "Btn_Expansion_Set_02_Plus");
			SetButtonEvent (obj, new EventDelegate (OnClick_Scale));
			var plusButton = obj.GetComponent<UIButton> ();
			plusButton.isEnabled = _isOpenDirectory;
			
			obj = AttractUserInput.Singleton.SearchObject (_detailObject, "Btn_Close");
			SetButtonEvent (obj, new EventDelegate (OnClick_FullIllustPageClose));
			
			obj = AttractUserInput.Singleton.SearchObject (_detailObject, "Character_Illust");
			UIButtonMessage Back = obj.AddComponent<UIButtonMessage> ();
			Back.target = this.gameObject;
			Back.functionName = "OnClick_CharaNormal";
			
			//ユニットレベルUP
			GameObject LvupBtnObj = AttractUserInput.Singleton.SearchObject (_detailObject, "Btn_LvUp");
			_lvupButton = LvupBtnObj.GetComponent<UIButton> ();
			// The level-up button is disabled for other list types, the directory,
			// isWeaponLvUpEnable being false, or weapon level 10. Its click handler is attached
			// only on the path where level 10 is the only remaining check.
			if (_listType != 0 || _isDirectory) {
				_lvupButton.isEnabled = false;
			} else {
				if (!isWeaponLvUpEnable) {
					_lvupButton.isEnabled = false;
				} else {
					int wlvl = UnitDataInfo.GetWeaponLevel( _currentUniqueId );
					bool isActivateLvUp = true;
					if( wlvl == 10 )
						isActivateLvUp = false;

					_lvupButton.isEnabled = isActivateLvUp;
					SetButtonEvent (LvupBtnObj, new EventDelegate (OnClick_WeaponLvUpBtn));
				}
			}
		}
		//無属性ユニットならtrue
		bool IsUnAttributedUnit(){
			return ( g_db.UnitParam.get_type( _currentUnitId ) == (int)UnitGroup.NONATTRIBUTE );
		}
		
		/// <summary>
		/// The handler is added only when a UIButton is present, but obj itself has to be non-null.
		/// </summary>
		void SetButtonEvent( GameObject obj , EventDelegate func ){
			UIButton buttonFunc = obj.GetComponent<UIButton>();
			if( ( bool )buttonFunc ){
				buttonFunc.onClick.Add(func);
			}
		}

		/// <summary>
		/// The previous failure is cleared so that Update does not read a stale result when the new
		/// request finishes.
		/// </summary>
		void RequestUnitLock(){
			ComposeMgr.UnitComposeManager.Instance.ConfirmDeckChangeRequest ();
			_failedResultData = null;
			NetworkManager.instance.RegisterClient (new NHandleUnitLock(this, RequestLockSuccess, RequestLockFailed , _currentUniqueId ));
			NetworkManager.instance.StartRequest ();
			_step = DETAIL_STATE.UNIT_LOCKNET;
			_endNet = false;
		}
		void RequestLockSuccess(){
			_endNet = true;
		}
		void RequestLockFailed( NetworkManager.ResultData resultData ){
			_failedResultData = resultData;
			_endNet = true;
		}

		REM_DATA_buildup_weapon _wepbuildData;
		/// <summary>
		/// Same sequence as RequestUnitLock. It also clears the max-level flag, which
		/// WeaponLvUpSuccessEvent sets again if the new level is 10 or more.
		/// </summary>
		public void RequestUnitWeaponBuildUp(){
			ComposeMgr.UnitComposeManager.Instance.ConfirmDeckChangeRequest ();
			_failedResultData = null;
			NetworkManager.instance.RegisterClient (new NHandleWeaponBuildUp(this, RequestWeaponLvUpSuccess, RequestWeaponLvUpFailed , _currentUniqueId ));
			NetworkManager.instance.StartRequest ();
			_wepLvMaxFlg = false;
			_step = DETAIL_STATE.NET_WEPLVUP;
			_endNet = false;
		}
		void RequestWeaponLvUpSuccess( REM_DATA_buildup_weapon outRemData ){
			// Stored for WeaponLvUpSuccessEvent, which Update calls once NetworkManager stops
			// running without an error.
			_wepbuildData = outRemData;
			_endNet = true;
		}
		
		
		
		//成功通知を受け取ると呼ばれる
		void WeaponLvUpSuccessEvent(){
			
			AttractUserInput.Singleton.InitHeaderInfo();

			//レベル更新
			_layout.UpdateWeaponLv();
			
			
			//レベル１上がるアニメの登録
			bool isLevelUpAnim = false;
			TBaudio.Play( (int)SORECT_SE.COMPOSE_WEAPON );
			
			// アニメの開始
			_wepbeforeVal[0] = _wepbuildData.getBeforeUnit().AtkRatio;
			_wepbeforeVal[1] = _wepbuildData.getBeforeUnit().DefRatio;
			_wepbeforeVal[2] = _wepbuildData.getBeforeUnit().CriticalRatio;
			
			_wepafterVal[0] = _wepbuildData.getAfterUnit().AtkRatio;
			_wepafterVal[1] = _wepbuildData.getAfterUnit().DefRatio;
			_wepafterVal[2] = _wepbuildData.getAfterUnit().CriticalRatio;
			
			if( _wepbeforeVal[0] < _wepafterVal[0] ||
			    _wepbeforeVal[1] < _wepafterVal[1] ||
			    _wepbeforeVal[2] < _wepafterVal[2]  ){
				isLevelUpAnim = true;
			}

			//最大レベルに達するとレベルアップボタンを使用できない
			if ( _wepbuildData.getAfterUnit().WeaponLevel >= 10 ) {
				// This flag makes the animation end with a dialog, and makes CheckEndLevelUpWait
				// wait for that dialog to close instead of for a touch.
				_wepLvMaxFlg = true;
				_lvupButton.isEnabled = false;
			}
			
			//武器Lvが上がる時だけ行う
			if( isLevelUpAnim ){
				_timer.StartTime( 1.0f );
				_step = DETAIL_STATE.WEPLVUP_ANIM;
			}else{
				EndWeaponLvUpAnim( 0 );
			}
		}
		void RequestWeaponLvUpFailed( NetworkManager.ResultData resultData ){
			_failedResultData = resultData;
			_endNet = true;
		}
		/// <summary>
		/// Returns to UPDATE and destroys the level-up dialog. It zeroes both stat arrays so the
		/// next level-up starts from fresh values.
		/// </summary>
		public void EndWeaponLvUpAnim( int n ){
			//アニメ終了
			_step = DETAIL_STATE.UPDATE;
			if( (bool)_weaponLvUp_Dlg )GameObject.Destroy( _weaponLvUp_Dlg );
			//武器ゲージを空にしておく
			_wepbeforeVal[0] = 0;
			_wepbeforeVal[1] = 0;
			_wepbeforeVal[2] = 0;
			
			_wepafterVal[0] = 0;
			_wepafterVal[1] = 0;
			_wepafterVal[2] = 0;
		}
		public void CallBack_ModelLoaded( GameObject objPointer ){
			// A null result is ignored, so no collider is set up and clicks on the model do
			// nothing.
			if( objPointer != null ){
				StartCoroutine ( SetupModelLoad( objPointer ) );
			}
		}
		/// <summary>
		/// Places the model at the origin with a fixed rotation and the same dimming ratio as the
		/// illustration. It waits for Start to leave INIT, then for the collider handle to
		/// initialize, and only then enables its box collider on the offscreen camera.
		/// </summary>
		IEnumerator SetupModelLoad( GameObject unitModel ){
			_charaModel = unitModel;
			_charaModel.transform.localPosition = Vector3.zero;
			_charaModel.transform.rotation = Quaternion.Euler( new Vector3( 13.5f, 199f, 0f ) );
			
			Battle.ObjectBase model = _charaModel.GetComponent<Battle.ObjectBase>();
			if( model.modelObj != null ){
				model.SetAmbientRatio( _isOpenDirectory? 1.0f : 0.25f );
				Battle.ColliderHandle handle = model.modelObj.SetupHitColliderHandle();
				if (handle != null) {
					while (_step == DETAIL_STATE.INIT) {
						yield return null;
					}
					handle.Initialize(Battle.ColliderHandle.Type.HIT ,_modelClickColliderCB ,null,null);
					handle.SetParentGameObject( model.gameObject );
					while(true){
						if( handle.initialized )break;
						yield return null;
					}
					handle.boxCollider.enabled = true;
					handle.SetupTargetCamera( _offscreenObject.GetComponent<UnityEngine.Camera>() );
				}
			}
		}
		/// <summary>
		/// At max level the wait ends when no dialog is active. Otherwise it ends on touch index 0.
		/// </summary>
		bool CheckEndLevelUpWait(){
			if ( _wepLvMaxFlg ) {
				//Dialogの反応を待つ
				if( AttractUserInput.Singleton.IsCurrentDlgActive )
					return false;
				return true;
			}

			if( TBinput.GetTouch( 0 ) )
				return true;
			
			return false;
		}
		//ユニットのアクティブ設定
		public void SetUnitVisibility( bool b ){
			// Renderers and shadows are toggled together. _charaModel must be non-null here, and
			// each caller checks that first.
			if( _charaModel.GetComponent<Battle.ObjectBase>() != null ){
				_charaModel.GetComponent<Battle.ObjectBase>().modelObj.SetRendererVisibility( b );
				_charaModel.GetComponent<Battle.ObjectBase>().modelObj.SetShadowVisibility( b );
			}
		}
		
		public bool IsUnitVisibility(){
			// Returns false when the model has no ObjectBase component.
			if( _charaModel.GetComponent<Battle.ObjectBase>() != null ){
				return _charaModel.GetComponent<Battle.ObjectBase>().modelObj.IsRendererVisibility();
			}
			return false;
		}

		public Battle.ObjectBase GetUnitObject(){
			return ( _charaModel == null ) ? null : _charaModel.GetComponent<Battle.ObjectBase>();
		}
		/// <summary>
		/// The motion list is filled on the first click, and motionIndex steps through it and wraps
		/// around.
		/// </summary>
		List<Battle.MOTION_EVENT_DATA> motionEvents = new List<Battle.MOTION_EVENT_DATA>();
		int motionIndex = 0;
		public void RegisterModelClickCallback( Battle.ColliderHandle.HitCallback call ){
			_modelClickColliderCB = call;
		}
		/// <summary>
		/// Acts only while the model is visible. The list is built once with the YUSYA_ZAKO and
		/// PLAYER_START categories removed. With three motions left, successive clicks play 0, 1,
		/// 2, 0 and so on.
		/// </summary>
		void OnClickUnitModel(object hitResult ){
			Battle.ObjectBase unitObject = GetUnitObject ();

			if (unitObject != null && unitObject.modelObj.IsRendererVisibility () ) {
				if (motionEvents.Count == 0) {
					motionEvents.AddRange (unitObject.modelObj.GetEventDataArray());
					motionIndex = 0;
					//追加の際の不要モーション選別
					motionEvents.RemoveAll ((Battle.MOTION_EVENT_DATA a) => {
						return a.category == (int)Battle.PC_KIND.YUSYA_ZAKO || a.category == (int)Battle.PC_KIND.PLAYER_START;	});
				}

				if (motionIndex >= motionEvents.Count) {
					motionIndex = 0;
				}

				unitObject.unitCollider.isTrigger = true;
				unitObject.PlayAnimation ( motionEvents[motionIndex++].category , true);
			}
		}

		

		#region 表示専用に読み込まれたキャラクターUIリソースの破棄
		/// <summary>
		/// Does nothing in editor debug. Each of the three ids is unloaded only if IsLoaded reports
		/// it as loaded, and this can run from both the scene-move event and END.
		/// </summary>
		public void UnloadCharacterUIData(){
			if (!AttractUserInput.Singleton.IsEditorDebug ()) {
				if (AttractUserInput.Singleton.IsLoaded (_charaui._texId)) {
					AttractUserInput.Singleton.GetUIBundle ().TextureListUnload (_charaui._texId);
				}
				if (AttractUserInput.Singleton.IsLoaded (_charaui._alphaTexId)) {
					AttractUserInput.Singleton.GetUIBundle ().TextureListUnload (_charaui._alphaTexId);
				}
				if (AttractUserInput.Singleton.IsLoaded (_charaui._atlasId)) {
					AttractUserInput.Singleton.GetUIBundle ().BundleObjectUnload (_charaui._atlasId);
				}
			}
		}
		
		/// <summary>
		/// Replaces any earlier action; only the last one registered runs from OnClick_CharaNormal.
		/// </summary>
		public void RegisterCharaNormalCallback(Action call) {
			_onCharaNormalCallBack = call;
		}
		#endregion
	}
}
