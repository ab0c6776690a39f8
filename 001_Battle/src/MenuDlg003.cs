/*
 * Shows the give-up confirmation dialog in battle, with mission and wave text and Yes and No
 * buttons. Start initialises only when _created is set and plays the panel's alpha and scale
 * tweens forward. GiveupAppear re-enables clicks on the menu button and the Escape input when the
 * fade-in ends. Either button plays the tweens in reverse and stores the choice in _giveUp.
 * GiveupDisAppear reads it when the fade-out ends, calling Battle.PhaseStarter.MissionFailed for
 * Yes or spawning the menu popup from table entry 248 for No, and then destroys the dialog.
 */
using UnityEngine;

public class MenuDlg003 : DlgCtrlBase {
	public bool			_created;

	/// <summary>
	/// Records which button started the closing animation; only GiveupDisAppear reads it.
	/// </summary>
	protected bool		_giveUp;

	public override void Start() {
		if( false == _created ) {
			return;
		}

		// 初期化フラグ
		_appearFlg = true;		// 始まったらフラグを有効にする
		_disappearFlg = false;	// 始まったらフラグを無効にする
		_giveUp = false;	// 初期値セット
		
		// メッセージボードのフォント
		UIMgr.BattleUIManager _mgr = UIMgr.BattleUIManager.Instance;
		_mgr.SettingRodinFont(gameObject);

		//------------------------------------
		// ミッション情報
		int _missionId = BattleDataInfo.InitBattleDataInfo.GetMissionId();
		int _relative = g_db.MissionBattleParam.get_relativeStage(_missionId);		// ステージID取得
		string _s = g_db.StageParam.get_stageName(_relative);			// ステージ名

		_s += "\n";
		_s += g_db.MissionBattleParam.get_missionName(_missionId);	// ミッション名

		_s += "\n";
		_s += g_db.UIMessageTable.get_message(133);					// ウェーブ名

		// UILabel
		Transform _LabelObj = transform.Find("Win_MenuDialog_003_Set/LabelSet/Label_MissionInfo");
		UILabel _txt = _LabelObj.GetComponent<UILabel>();
		_txt.text = _s;

		// The buttons, message and header all use UI message entry 145; No shows the left-button
		// text and Yes the right.
		transform.Find("Win_MenuDialog_003_Set/Btn_Dialog_No/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnL_Text(145);
		transform.Find("Win_MenuDialog_003_Set/Btn_Dialog_Yes/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnR_Text(145);
		transform.Find("Win_MenuDialog_003_Set/LabelSet/Label_EvacuationMes").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(145);

		// 現在のWave取得
		int _nowWave = _mgr.GetWaveInfoNowWave();
		int _maxWave = _mgr.GetWaveInfoMaxWave();
		UILabel _WaveTxt = _LabelObj.FindChild("Label_Wave").GetComponent<UILabel>();
		_WaveTxt.text = CreateWaveInfoText(_nowWave, _maxWave);

		// The header is found by a name search below the dialog instead of a fixed path, and its
		// text is set only if it has a UILabel.
		GameObject _obj = _mgr.SearchObject(gameObject, "Label_Dialog_Header");
		UILabel _coundereRichHeader = _obj.GetComponent<UILabel>();
		if(_coundereRichHeader != null){
			_coundereRichHeader.text = g_db.UIMessageTable.get_header(145);
		}

		// アニメスタート
		Transform _anim = transform.Find("Win_MenuDialog_003_Set");
		TweenAlpha _TweenAlpha = _anim.GetComponent<TweenAlpha>();
		if(_TweenAlpha != null){
			_TweenAlpha.onFinished.Clear();
			EventDelegate.Add(_TweenAlpha.onFinished, GiveupAppear, true);
			_TweenAlpha.PlayForward();
		}
		TweenScale _TweenScale = _anim.GetComponent<TweenScale>();
		if(_TweenScale != null){
			_TweenScale.PlayForward();
		}
	}

	//-------------------------------------------------
	// 表示アニメーションが終わった時のメソッド
	//-------------------------------------------------
	public void GiveupAppear(){
		// アニメーションが終わったのでフラグ落とす
		_appearFlg = false;

		// ボタンObj
		GameObject _btnObj = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
		// The menu button may be absent; when present, it takes clicks again once the dialog is
		// fully shown.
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
	public void GiveupDisAppear(){
		// Yes ends the battle as a failed mission; No brings back the menu popup with the same two
		// flags the other menu dialogs set.
		if(_giveUp) {
			Battle.PhaseStarter.MissionFailed();
		} else {
			// MenuDlg_MenuPopButtonを生成する
			GameObject		_menuBtnf = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(248);	// 248
			_menuBtnf.GetComponent<MenuDlg>()._created = true;
			_menuBtnf.GetComponent<MenuDlg>()._anotherDlgReturnAnim = true;
		}

		Destroy(this.gameObject);

		// 非表示アニメーションフラグ無効
		_disappearFlg = false;
	}

	//-------------------------------------------------
	//
	// 非表示アニメーションの開始 中断する
	//
	//-------------------------------------------------
	public void Btn_MenuGiveUpYes(){
		if(_appearFlg){
			return;
		}

		if(_disappearFlg){	// 帰るアニメ中
			return;
		}

		// A click also needs MenuBtnClickEnable to report the buttons as usable.
		if( false == MenuBtnClickEnable() ) {
			return;
		}

		MenuBtnEnableValue(false);	// ボタン無効化

		Transform _anim = transform.Find("Win_MenuDialog_003_Set");

		TweenAlpha _TweenAlpha = _anim.GetComponent<TweenAlpha>();
		if(_TweenAlpha != null){
			_TweenAlpha.onFinished.Clear();
			// 帰りのアニメ登録
			_TweenAlpha.onFinished.Add(new EventDelegate(GiveupDisAppear));
			_TweenAlpha.PlayReverse();
		}
		TweenScale _TweenScale = _anim.GetComponent<TweenScale>();
		if(_TweenScale != null){
			_TweenScale.PlayReverse();
		}

		// フラグ有効
		_disappearFlg = true;
		// Unlike No, Yes leaves the menu button's _currentDialog unchanged.
		_giveUp = true;

	}

	//-------------------------------------------------
	//
	// 非表示アニメーションの開始	中断しない
	//
	//-------------------------------------------------
	public void Btn_MenuGiveUpNo(){
		if(_appearFlg){
			return;
		}

		if(_disappearFlg){	// 帰るアニメ中
			return;
		}

		if( false == MenuBtnClickEnable() ) {
			return;
		}

		MenuBtnEnableValue(false);	// ボタン無効化

		Transform _anim = transform.Find("Win_MenuDialog_003_Set");

		TweenAlpha _TweenAlpha = _anim.GetComponent<TweenAlpha>();
		if(_TweenAlpha != null){
			_TweenAlpha.onFinished.Clear();
			// 帰りのアニメ登録
			_TweenAlpha.onFinished.Add(new EventDelegate(GiveupDisAppear));
			_TweenAlpha.PlayReverse();
		}
		TweenScale _TweenScale = _anim.GetComponent<TweenScale>();
		if(_TweenScale != null){
			_TweenScale.PlayReverse();
		}

		// ボタンObj
		GameObject _btnObj = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
		if(_btnObj){
			// In PvP battles the spawner returns to PVP_BASE rather than BASE.
			if( Battle.Mode.PVP == BattleDataInfo.InitBattleDataInfo.battleMode ) {
				_btnObj.GetComponent<MenuDlgCreate>()._currentDialog = MenuDlgCreate.CURRENT_DIALOG.PVP_BASE;
			} else {
				_btnObj.GetComponent<MenuDlgCreate>()._currentDialog = MenuDlgCreate.CURRENT_DIALOG.BASE;
			}
		}

		// フラグ有効
		_disappearFlg = true;
		_giveUp = false;

	}

}
