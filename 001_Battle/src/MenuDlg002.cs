/*
 * Shows an in-battle menu dialog with the mission's progress: mission and wave text, its two
 * challenge conditions each with a cleared or not-cleared label, and the total turn count. Start
 * fills everything only when _created is set, then plays the panel's alpha and scale tweens
 * forward. When the alpha tween ends, ActualResultAppear clears _appearFlg and re-enables clicks
 * on the menu button and the Escape input. Btn_MenuActualBack reverses the tweens, and
 * ActualResultDisAppear then spawns the menu popup from table entry 248 and destroys this dialog.
 */
using UnityEngine;

public class MenuDlg002 : DlgCtrlBase {
	/// <summary>
	/// Must be set true by the spawner before Start; while false, nothing is initialised.
	/// </summary>
	public bool			_created;

	public override void Start() {
		if( false == _created ) {
			return;
		}

		// 初期化フラグ
		_appearFlg = true;		// 始まったらフラグを有効にする
		_disappearFlg = false;	// 始まったらフラグを無効にする
		
		// メッセージボードのフォント
		UIMgr.BattleUIManager _mgr = UIMgr.BattleUIManager.Instance;
		_mgr.SettingRodinFont(gameObject);

		//------------------------------------
		// ミッション情報
		int _missionId = BattleDataInfo.InitBattleDataInfo.GetMissionId();
		int _relative = g_db.MissionBattleParam.get_relativeStage(_missionId);		// ステージID取得
		string _s = g_db.StageParam.get_stageName(_relative);			// ステージ名
		// The mission info text is the stage name, mission name and UI message 133 on three lines.
		_s += "\n";
		_s += g_db.MissionBattleParam.get_missionName(_missionId);	// ミッション名

		_s += "\n";
		_s += g_db.UIMessageTable.get_message(133);					// ウェーブ名

		transform.Find("Win_MenuDialog_002_Set/Win_DialogSet/Label_Dialog_Header").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(134);
		transform.Find("Win_MenuDialog_002_Set/Btn_IGMenuBack_000/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnC_Text(134);
		
		// UILabel
		Transform _LabelObj = transform.Find("Win_MenuDialog_002_Set/LabelSet");
		Transform _MissionSetObj = _LabelObj.Find("Label_MissionInfo");
		UILabel _txt = _MissionSetObj.GetComponent<UILabel>();
		_txt.text = _s;

		// 現在のWave取得
		int _nowWave = _mgr.GetWaveInfoNowWave();
		int _maxWave = _mgr.GetWaveInfoMaxWave();
		UILabel _WaveTxt = _MissionSetObj.transform.FindChild("Label_Wave").GetComponent<UILabel>();
		_WaveTxt.text = CreateWaveInfoText(_nowWave, _maxWave);

		// 達成条件
		int _missionChallenge1ID = g_db.MissionBattleParam.get_challenge1(_missionId);
		_LabelObj.Find("Label_Achievement_Title01").GetComponent<UILabel>().text = g_db.MissionChallengeParam.get_titleName(_missionChallenge1ID);
		_LabelObj.Find("Label_Achievement_Detail01").GetComponent<UILabel>().text = g_db.MissionChallengeParam.get_detail(_missionChallenge1ID);
		if(_missionChallenge1ID>0){
			if(CheckMissionChallenge(0)){
				_LabelObj.Find("Label_Achievement_State01").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnL_Text(186);
			}else{
				_LabelObj.Find("Label_Achievement_State01").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnR_Text(186);
			}
		}else{
			_LabelObj.Find("Label_Achievement_State01").GetComponent<UILabel>().text = string.Empty;
		}
		

		// The second slot follows the same rule, with challenge2 and achievement index 1.
		int _missionChallenge2ID = g_db.MissionBattleParam.get_challenge2(_missionId);
		_LabelObj.Find("Label_Achievement_Title02").GetComponent<UILabel>().text = g_db.MissionChallengeParam.get_titleName(_missionChallenge2ID);
		_LabelObj.Find("Label_Achievement_Detail02").GetComponent<UILabel>().text = g_db.MissionChallengeParam.get_detail(_missionChallenge2ID);
		if(_missionChallenge2ID>0){
			if(CheckMissionChallenge(1)){
				_LabelObj.Find("Label_Achievement_State02").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnL_Text(186);
			}else{
				_LabelObj.Find("Label_Achievement_State02").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnR_Text(186);
			}
		}else{
			_LabelObj.Find("Label_Achievement_State02").GetComponent<UILabel>().text = string.Empty;
		}

		// 現在のクリアターン数
		_LabelObj.Find("Label_CurrectTurn").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(186) + Battle.DataAccessor.Instance.totalTurnCount.ToString();

		// アニメスタート
		Transform _anim = transform.Find("Win_MenuDialog_002_Set");
		TweenAlpha _TweenAlpha = _anim.GetComponent<TweenAlpha>();
		if(_TweenAlpha != null){
			_TweenAlpha.onFinished.Clear();
			// One-shot registration after Clear makes ActualResultAppear the sole finish handler
			// of the fade-in, removed once it fires.
			EventDelegate.Add(_TweenAlpha.onFinished, ActualResultAppear, true);
			_TweenAlpha.PlayForward();
		}
		TweenScale _TweenScale = _anim.GetComponent<TweenScale>();
		if(_TweenScale != null){
			_TweenScale.PlayForward();
		}
	}

	private bool CheckMissionChallenge( int _challengeMissionNo ){
		// The argument is the slot position, 0 or 1, passed to the achievement manager, not the
		// challenge ID.
		return Battle.SystemInfomation.Instance.achievementManager.IsCleard(_challengeMissionNo);
	}

	//-------------------------------------------------
	// 表示アニメーションが終わった時のメソッド
	//-------------------------------------------------
	public void ActualResultAppear(){
		// アニメーションが終わったのでフラグ落とす
		_appearFlg = false;

		// ボタンObj
		GameObject _btnObj = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
		// The menu button may be absent; when present, it accepts clicks again now that the dialog
		// is fully shown.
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
	public void ActualResultDisAppear(){
		// MenuDlg_MenuPopButtonを生成する
		GameObject		_menuBtnf = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(248);	// 248
		_menuBtnf.GetComponent<MenuDlg>()._created = true;
		_menuBtnf.GetComponent<MenuDlg>()._anotherDlgReturnAnim = true;
		
		// Destroy takes effect at the end of the frame, so the flag assignment below still runs.
		Destroy(this.gameObject);

		// 非表示アニメーションフラグ有効
		_disappearFlg = true;
	}

	//-------------------------------------------------
	// 非表示アニメーションの開始
	//-------------------------------------------------
	public void Btn_MenuActualBack(){
		if(_appearFlg){
			return;
		}

		if(_disappearFlg){	// 帰るアニメ中
			return;
		}

		// Besides the appear and disappear guards, the click is dropped when MenuBtnClickEnable
		// reports the buttons as not clickable.
		if( false == MenuBtnClickEnable() ) {
			return;
		}

		MenuBtnEnableValue(false);	// ボタン無効化

		Transform _anim = transform.Find("Win_MenuDialog_002_Set");

		TweenAlpha _TweenAlpha = _anim.GetComponent<TweenAlpha>();
		if(_TweenAlpha != null){
			// The reverse fade calls ActualResultDisAppear when it ends; without a TweenAlpha that
			// handler never runs and the dialog is not destroyed.
			_TweenAlpha.onFinished.Clear();
			// 帰りのアニメ登録
			_TweenAlpha.onFinished.Add(new EventDelegate(ActualResultDisAppear));
			_TweenAlpha.PlayReverse();
		}
		TweenScale _TweenScale = _anim.GetComponent<TweenScale>();
		if(_TweenScale != null){
			_TweenScale.PlayReverse();
		}

		// ボタンObj
		GameObject _btnObj = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
		// The spawner's current dialog returns to BASE at once, before the closing animation ends.
		if(_btnObj){
			// フラグONに戻す
			_btnObj.GetComponent<MenuDlgCreate>()._currentDialog = MenuDlgCreate.CURRENT_DIALOG.BASE;
		}

		// フラグ有効
		_disappearFlg = true;

	}

}
