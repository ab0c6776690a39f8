/*
 * Shows an in-battle menu dialog listing what has dropped so far: mission and wave text, up to
 * seven evolution items with count sprites, and three unit-rarity counts. Start initialises only
 * when _created is set: it caches the slot transforms, fills them through SettingInit and plays
 * the panel's alpha and scale tweens forward. When the alpha tween ends, GetItemAppear clears
 * _appearFlg and re-enables clicks on the menu button and the Escape input. Btn_MenuItemBack
 * reverses the tweens, and GetItemDisAppear then spawns the menu popup from table entry 248 and
 * destroys this dialog.
 */
using UnityEngine;

public class MenuDlg001 : DlgCtrlBase {
	/// <summary>
	/// Must be set true by the spawner before Start runs; while false, Start returns at once and
	/// the slot arrays stay null.
	/// </summary>
	public bool			_created;

	protected Transform[] _item;
	protected Transform[] _unitSet;

	public override void Start() {
		if( false == _created ) {
			return;
		}

		// 初期化フラグ
		_item = new Transform[7] ;
		_unitSet = new Transform[3] ;
		// While _appearFlg is true, Btn_MenuItemBack ignores clicks; GetItemAppear clears it when
		// the fade-in ends.
		_appearFlg = true;		// 始まったらフラグを有効にする
		_disappearFlg = false;	// 始まったらフラグを無効にする
			
		// メッセージボードのフォント
		UIMgr.BattleUIManager _mgr = UIMgr.BattleUIManager.Instance;
		_mgr.SettingRodinFont(gameObject);

		// テキストや、数字、アイテムおデータ  // 子に設定
		// アイテム0
		_item[0] = transform.Find("Win_MenuDialog_001_Set/GetEvoItem01");
		// アイテム1
		_item[1] = transform.Find("Win_MenuDialog_001_Set/GetEvoItem02");
		// アイテム2
		_item[2] = transform.Find("Win_MenuDialog_001_Set/GetEvoItem03");
		// アイテム3
		_item[3] = transform.Find("Win_MenuDialog_001_Set/GetEvoItem04");
		// アイテム4
		_item[4] = transform.Find("Win_MenuDialog_001_Set/GetEvoItem05");
		// アイテム5
		_item[5] = transform.Find("Win_MenuDialog_001_Set/GetEvoItem06");
		// アイテム6
		_item[6] = transform.Find("Win_MenuDialog_001_Set/GetEvoItem07");

		// ユニット数量
		_unitSet[0] = transform.Find("Win_MenuDialog_001_Set/GetUnit01");
		_unitSet[1] = transform.Find("Win_MenuDialog_001_Set/GetUnit02");
		_unitSet[2] = transform.Find("Win_MenuDialog_001_Set/GetUnit03");

		//------------------------------------
		// 初期値セット
		SettingInit();

		Transform _anim = transform.Find("Win_MenuDialog_001_Set");
		TweenAlpha _TweenAlpha = _anim.GetComponent<TweenAlpha>();
		if(_TweenAlpha != null){
			// Clearing leaves GetItemAppear as the only finish handler, and adding it as one-shot
			// drops it after it fires, so the reverse tween later calls only the handler
			// Btn_MenuItemBack registers.
			_TweenAlpha.onFinished.Clear();
			EventDelegate.Add(_TweenAlpha.onFinished, GetItemAppear, true);
			_TweenAlpha.PlayForward();
		}
		TweenScale _TweenScale = _anim.GetComponent<TweenScale>();
		if(_TweenScale != null){
			_TweenScale.PlayForward();
		}
	}

	//----------------------------------------------------------
	//! 初期値セット
	private void SettingInit() {
		// The label gets three lines: the name of the mission's related stage, the mission name,
		// then UI message 133.
		int _missionId = BattleDataInfo.InitBattleDataInfo.GetMissionId();
		int _relative = g_db.MissionBattleParam.get_relativeStage(_missionId);		// ステージID取得
		string _s = g_db.StageParam.get_stageName(_relative);			// ステージ名

		_s += "\n";
		_s += g_db.MissionBattleParam.get_missionName(_missionId);	// ミッション名

		_s += "\n";
		_s += g_db.UIMessageTable.get_message(133);					// ウェーブ名

		// UILabel
		Transform _MissionSetTrans = transform.Find("Win_MenuDialog_001_Set/Label_MissionInfo");
		UILabel _txt = _MissionSetTrans.GetComponent<UILabel>();
		_txt.text = _s;

		// 現在のWave取得
		UIMgr.BattleUIManager _mgr = UIMgr.BattleUIManager.Instance;
		int _nowWave = _mgr.GetWaveInfoNowWave();
		int _maxWave = _mgr.GetWaveInfoMaxWave();
		UILabel _WaveTxt = _MissionSetTrans.transform.FindChild("Label_Wave").GetComponent<UILabel>();
		_WaveTxt.text = CreateWaveInfoText(_nowWave, _maxWave);

		transform.Find("Win_MenuDialog_001_Set/Win_DialogSet/Label_Dialog_Header").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(135);
		transform.Find("Win_MenuDialog_001_Set/Btn_IGMenuBack_000/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnC_Text(135);

		// アイテムと数量
		int _n = 0;
		// 進化素材 1
		SetDropItem(0, 0, 0);
		// All seven slots are hidden first; with ID 0, SetDropItem only sets alpha to 0 and
		// returns, so the count argument has no effect, the 1 here included.
		SetDropItem(1, 0, 1);
		SetDropItem(2, 0, 0);
		SetDropItem(3, 0, 0);
		SetDropItem(4, 0, 0);
		SetDropItem(5, 0, 0);
		SetDropItem(6, 0, 0);
		// Item IDs 1 to 34 are scanned, and each one with a positive drop count fills the next
		// slot. For example, counts only for IDs 3 and 20 fill slots 0 and 1 and leave 2 to 6
		// hidden. An eighth such item gets index 7 and is dropped by SetDropItem.
		for(int i=1 ; i<35 ; i++){
			int _evoCount = TBsingletonMonoBehaviour<UserInfo>.Instance.GetDropEvol(i);
			if(_evoCount > 0){
				SetDropItem(_n++, i, _evoCount);
			}
		}

		// 低スロ 3
		SetDropUnit(0, TBsingletonMonoBehaviour<UserInfo>.Instance.GetDropRarityUnitNum(0));
		// 中スロ 4	
		SetDropUnit(1, TBsingletonMonoBehaviour<UserInfo>.Instance.GetDropRarityUnitNum(1));
		// 高スロ 5	
		SetDropUnit(2, TBsingletonMonoBehaviour<UserInfo>.Instance.GetDropRarityUnitNum(2));
	}
	// 素材セット
	private void SetDropItem(int _Num ,int _ID ,int _itemCount){
		if(_Num>=7){
			return;
		}
		
		// ID 0 marks an empty slot: it is made invisible and no sprite or text is changed.
		if(_ID==0){
			_item[_Num].GetComponent<UIWidget>().alpha = 0;
			return;
		}


		_item[_Num].GetComponent<UIWidget>().alpha = 1;
		// スプライト
		Transform _iconObj = _item[_Num].Find("Icon_Evo");
		string _s = g_db.ItemParam.get_IconSpriteName(_ID);				// スプライト取得
		_iconObj.GetComponent<UISprite>().spriteName = _s;

		// テキスト
		_iconObj = _item[_Num].Find("Lavel_ItemName");
		_s = g_db.ItemParam.get_Name(_ID);				// 名前取得
		_iconObj.GetComponent<UILabel>().text = _s;		// セット

		// 数字
		int[] _num = UIMgr.BattleUIManager.Instance.NumberNumData(_itemCount);	// 10の位以下,1の位以下を取得
		// 数字 1
		if(_num.Length >= 3) {			// 3桁以上
			// Three or more digits are not drawn one by one: both digit sprites get one fixed
			// name, the one the format below builds for the value 9, so such counts show as two 9
			// digits.
			string _numStr = "Num_General02_009";

			_iconObj = _item[_Num].Find("Num_GetItem_001");
			_iconObj.GetComponent<UISprite>().spriteName = _numStr;

			// Two-sprite layout for sprite width w: sprite 001 at x = w, sprite 002 at 0, the
			// multiply sign at -w, e.g. 20, 0 and -20 for w = 20.
			float _size = _iconObj.GetComponent<UISprite>().width;
			_iconObj.localPosition = new Vector3((_size), _iconObj.localPosition.y, _iconObj.localPosition.z);

			_iconObj = _item[_Num].Find("Num_GetItem_002");
			_iconObj.GetComponent<UISprite>().spriteName = _numStr;
			_iconObj.localPosition = new Vector3(0, _iconObj.localPosition.y, _iconObj.localPosition.z);

			_iconObj = _item[_Num].Find("Num_GetItem_Multiply");
			_iconObj.localPosition = new Vector3((-(_size)), _iconObj.localPosition.y, _iconObj.localPosition.z);

		}else if(_num.Length >= 2) {	// 2桁以上
			// _num[0] goes to sprite 001 and _num[1] to sprite 002, each named with its value
			// padded to three digits, e.g. 7 gives Num_General02_007.
			string _numStr = string.Format("Num_General02_{0:000}", _num[0]);
			_iconObj = _item[_Num].Find("Num_GetItem_001");
			_iconObj.GetComponent<UISprite>().spriteName = _numStr;

			float _size = _iconObj.GetComponent<UISprite>().width;
			_iconObj.localPosition = new Vector3((_size), _iconObj.localPosition.y, _iconObj.localPosition.z);

			// 数字 2
			_numStr = string.Format ("Num_General02_{0:000}", _num[1]);
			_iconObj = _item[_Num].Find("Num_GetItem_002");
			_iconObj.GetComponent<UISprite>().spriteName = _numStr;
			_iconObj.localPosition = new Vector3(0, _iconObj.localPosition.y, _iconObj.localPosition.z);

			_iconObj = _item[_Num].Find("Num_GetItem_Multiply");
			_iconObj.localPosition = new Vector3((-(_size)), _iconObj.localPosition.y, _iconObj.localPosition.z);
			
		}else if(_num.Length >= 1) {	// 1桁以上
			string _numStr = string.Format ("Num_General02_{0:000}", _num[0]);

			// 数字 1
			_iconObj = _item[_Num].Find("Num_GetItem_001");
			_iconObj.GetComponent<UISprite>().spriteName = _numStr;
			
			// With one digit the offset is half the width, so the digit and multiply sign sit at
			// +w/2 and -w/2, e.g. 10 and -10 for w = 20, and sprite 002 is hidden. An empty _num
			// leaves all number sprites as they are.
			float _size = (_iconObj.GetComponent<UISprite>().width)/2f;
			_iconObj.localPosition = new Vector3((_size), _iconObj.localPosition.y, _iconObj.localPosition.z);
			
			// 数字 非表示
			_iconObj = _item[_Num].Find("Num_GetItem_002");
			_iconObj.GetComponent<UISprite>().enabled = false;

			_iconObj = _item[_Num].Find("Num_GetItem_Multiply");
			_iconObj.localPosition = new Vector3((-(_size)), _iconObj.localPosition.y, _iconObj.localPosition.z);
		
		}

	}
	// ユニットセット
	private void SetDropUnit(int _Num ,int _num){
		if(_Num>=3){
			return;
		}
		
		// 表示させないパターン
		if(_num == -1){
			// A count of -1 hides the slot; any other value, 0 included, is written.
			_unitSet[_Num].GetComponent<UIWidget>().alpha = 0;
			return;
		}

		// 表示セット
		Transform _iconObj = _unitSet[_Num].Find("Num_GetUnit_001");
		// The whole count becomes one zero-padded sprite name, e.g. 5 gives Num_General01_005.
		string _s = string.Format("Num_General01_{0:000}", _num);				// スプライト取得
		_iconObj.GetComponent<UISprite>().spriteName = _s;
	}
	//-------------------------------------------------
	// 表示アニメーションが終わった時のメソッド
	//-------------------------------------------------
	public void GetItemAppear(){
		// アニメーションが終わったのでフラグ落とす
		_appearFlg = false;

		// ボタンObj
		GameObject _btnObj = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
		if(_btnObj){
			// フラグONに戻す
			_btnObj.GetComponent<MenuDlgCreate>().setEnableClick(true);
		}

		// ESCキー登録
		UIMgr.BattleUIManager.Instance.RegisterMenuDlgEscapeInput();
	}

	//-------------------------------------------------
	// 非表示アニメーションが終わった時のメソッド
	//-------------------------------------------------
	public void GetItemDisAppear(){
			
		// MenuDlg_MenuPopButtonを生成する
		GameObject		_menuBtnf = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(248);	// 248
		_menuBtnf.GetComponent<MenuDlg>()._created = true;
		_menuBtnf.GetComponent<MenuDlg>()._anotherDlgReturnAnim = true;

		// Unity destroys the object at the end of the frame, so the line after this still runs.
		Destroy(this.gameObject);

		// 非表示アニメーションフラグ有効
		_disappearFlg = true;
	}

	//-------------------------------------------------
	// 非表示アニメーションの開始
	//-------------------------------------------------
	public void Btn_MenuItemBack(){
		// Clicks are ignored until the fade-in has finished, and again once closing has begun.
		if(_appearFlg){
			return;
		}

		if(_disappearFlg){	// 帰るアニメ中
			return;
		}

		MenuBtnEnableValue(false);	// ボタン無効化

		Transform _anim = transform.Find("Win_MenuDialog_001_Set");

		TweenAlpha _TweenAlpha = _anim.GetComponent<TweenAlpha>();
		if(_TweenAlpha != null){
			// The new finish handler is not one-shot; it runs when the reverse fade ends and
			// finishes by destroying the dialog.
			_TweenAlpha.onFinished.Clear();
			// 帰りのアニメ登録
			_TweenAlpha.onFinished.Add(new EventDelegate(GetItemDisAppear));
			_TweenAlpha.PlayReverse();
		}
		TweenScale _TweenScale = _anim.GetComponent<TweenScale>();
		if(_TweenScale != null){
			_TweenScale.PlayReverse();
		}

		// ボタンObj
		GameObject _btnObj = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
		// The spawner's current dialog is set back to BASE at once, before the closing animation
		// finishes.
		if(_btnObj){
			// フラグONに戻す
			_btnObj.GetComponent<MenuDlgCreate>()._currentDialog = MenuDlgCreate.CURRENT_DIALOG.BASE;
		}

		// フラグ有効
		_disappearFlg = true;

	}



}
