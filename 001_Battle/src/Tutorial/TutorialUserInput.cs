/*
 * Runs the tutorial name entry. Start builds the input dialog, replaces its input component with
 * TutorialNameInput, fills in the texts, fades it in and enters USERNAME_INPUT. OK fades the
 * dialog out, and the end of that fade opens a confirm dialog showing the name. Confirm OK sends
 * NHandleSetUserName: on success it stores the user data and destroys the dialog and this object,
 * and on failure it shows an error dialog. Cancel leads back to the input dialog. m_State gates
 * every button handler, so clicks made in the wrong phase do nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using AttractInput;
using AttractInput.UI;

namespace Tutorial
{
	/// <summary>
	/// チュートリアルユーザ入力処理
	/// </summary>
	public class TutorialUserInput : MonoBehaviour
	{
		// ダイアログ前面パネル.
		private GameObject m_DlgFrontPanel;
		private UILabel m_UserInputLabel;
		private UIInput m_UserInputField;
		private TutorialNameInput tutorialnameinput_ame;
		// ユーザ入力文字列.
		private string m_UserInputString;
		private bool m_IsExitUserInput = false;
		// 選択結果.
		private INPUTSELECT m_SelectResult;

		private TUTORIALINPUT_STATE m_State;
		public enum TUTORIALINPUT_STATE {
			NONE,
			USERNAME_INPUT,		//ユーザ名選択中
			CONFIRM_CHECK,		//確認チェック中
			USERNAME_NETWAIT,	//ユーザ名セットネットワーク中
			END,
		}

		private enum INPUTSELECT {
			CANCEL,
			OK,
		}

		/// <summary>
		/// 起動時処理.
		/// </summary>
		private IEnumerator Start(){
			m_UserInputString = string.Empty;

			// 入力ダイアログ生成.
			m_DlgFrontPanel = OutGameTutorialSystem.instance.InstantiateObject( 268, true );
			GameObject dlgParent = GameObject.Find("2DUI/dlgPanel");
			// Setting parent keeps the world position, so the prefab's local position is saved and
			// restored. Scale zero keeps the dialog hidden until its TweenScale grows it.
			Vector3 localpos = m_DlgFrontPanel.transform.localPosition;
			m_DlgFrontPanel.transform.parent = dlgParent.transform;
			m_DlgFrontPanel.transform.localScale = new Vector3(0f,0f,0f);
			m_DlgFrontPanel.transform.localPosition = localpos;
			AttractUserInput.Singleton.SettingRodinFont( m_DlgFrontPanel );

			yield return null;

			// 入力欄取得
			Transform inputT = m_DlgFrontPanel.transform.Find( "Label_Input_001" );
			UIToolCommon.SetLabelText(inputT,string.Empty);
			m_UserInputLabel = inputT.GetComponent<UILabel>();

			Transform fieldT = m_DlgFrontPanel.transform.Find( "Frame_Input_001" );
			m_UserInputField = fieldT.GetComponent<UIInput>();
			// Destroy is deferred to the end of the frame, so the yield below lets the old input
			// go before a new input component is added to the same object.
			UnityEngine.Object.Destroy( m_UserInputField );

			yield return null;

			tutorialnameinput_ame = fieldT.gameObject.AddComponent<TutorialNameInput>();
			tutorialnameinput_ame.label = m_UserInputLabel;
			tutorialnameinput_ame.characterLimit = 12;
			// Default text and value are the same string, so the field starts filled in.
			tutorialnameinput_ame.defaultText = "隊長";
			tutorialnameinput_ame.value = "隊長";

			Transform t;
			// ヘッダー、説明文.
			t = m_DlgFrontPanel.transform.Find( "Label_DialogHeader" );
			UIToolCommon.SetLabelText(t,g_db.UIMessageTable.get_header(219));

			t = m_DlgFrontPanel.transform.Find( "Label_Text_001");
			UIToolCommon.SetLabelText(t,g_db.UIMessageTable.get_message(219));

			t = m_DlgFrontPanel.transform.Find( "Label_Text_002");
			UIToolCommon.SetLabelText(t,g_db.UIMessageTable.get_message(220));

			t = m_DlgFrontPanel.transform.Find( "Btn_Dialog_C");
			UIButton btn = t.GetComponent<UIButton>();
			if ( btn != null ) {
				// The OK handler and its label are set only when the button has a UIButton.
				btn.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnClick_TutorialUserInputOK)));

				t = m_DlgFrontPanel.transform.Find( "Btn_Dialog_C/Label_BtnTxt");
				UIToolCommon.SetLabelText(t,g_db.UIMessageTable.get_btnC_Text(219));
			}

			// 入力ダイアログフェードイン.
			TweenAlpha alpha = m_DlgFrontPanel.GetComponent<TweenAlpha>();
			alpha.enabled = true;

			TweenScale scale = m_DlgFrontPanel.GetComponent<TweenScale>();
			scale.enabled = true;

			// Set last, so OK clicks made during setup fail the state gate.
			m_State = TUTORIALINPUT_STATE.USERNAME_INPUT;
		}

		/// <summary>
		/// 更新.
		/// </summary>
		void Update () {
		}

		/// <summary>
		/// 決定ボタン
		/// </summary>
		protected void OnClick_TutorialUserInputOK(){
			// イベントブロック中はなにもしない
			if ( m_State != TUTORIALINPUT_STATE.USERNAME_INPUT ) {
				return;
			}

			// キーボードが開いていたら入力決定できない
			if ( TouchScreenKeyboard.visible == true ) {
				return;
			}

			// 状態切り替え
			m_State = TUTORIALINPUT_STATE.CONFIRM_CHECK;

			// 入力ダイアログ無効
			TweenAlpha alpha = m_DlgFrontPanel.GetComponent<TweenAlpha>();
			if ( alpha != null ) {
				// Added as one-shot, so it fires once for this reverse and not on later plays of
				// the tween.
				EventDelegate.Add( alpha.onFinished, new EventDelegate( new EventDelegate.Callback( CallBackTweenReverseEnd ) ), true );
				alpha.PlayReverse();
			}

			TweenScale scale = m_DlgFrontPanel.GetComponent<TweenScale>();
			scale.PlayReverse();

			// チュートリアル確認画面 生成.
			// 絵文字などで入れた改行を除去する
			tutorialnameinput_ame.value.Replace("\n", string.Empty);
			// The name confirmed and later sent is the label's displayed text at this moment.
			m_UserInputString = m_UserInputLabel.text;
			// Focus stays ignored until CallBackTweenForwardEnd runs after the dialog fades back
			// in.
			tutorialnameinput_ame._isSelectEnable = false;
		}

		/// <summary>
		/// 入力ダイアログ非表示演出終了.
		/// </summary>
		protected void CallBackTweenReverseEnd(){

			m_DlgFrontPanel.SetActive( false );

			// 確認ダイアログ表示.
			CommonDlgCtrl002 _single_button_dlg = UIToolCommon.CreateCommonDialog();

			// CallBackInputNameConfirmEnd is the callback given here; it decides whether the input
			// dialog reopens.
			_single_button_dlg.CommonDlg02_Initialize( false, 222
													, CallBackInputNameConfirmEnd, true, false
													, "FADE_SCREEN", 1);

			string[] add_mes = { m_UserInputString };
			// The entered name is inserted into message 222 to build the confirm text.
			string cancel_text = AttractUserInput.Singleton.ExchangeMessageString(g_db.UIMessageTable.get_message(222), add_mes);
			_single_button_dlg.SetOverWriteMainText( cancel_text );

			_single_button_dlg.SetClickCallL( OnClick_ConfirmCancel );
			_single_button_dlg.SetClickCallR( OnClick_ConfirmOK );
		}

		private void InputNameDlgReactive()
		{
			// Reset so that closing the next confirm dialog reopens input unless OK is chosen.
			m_SelectResult = INPUTSELECT.CANCEL;

			// m_DlgFrontPanelを有効
			m_DlgFrontPanel.SetActive( true );

			TweenAlpha alpha = m_DlgFrontPanel.GetComponent<TweenAlpha>();
			if ( alpha != null ) {
				// The start values are reset to zero and the tween is rewound, so the reopen
				// replays the fade and grow from nothing, as in Start.
				alpha.from = 0.0f;
				alpha.Toggle();
				alpha.ResetToBeginning();

				EventDelegate.Add( alpha.onFinished, new EventDelegate( new EventDelegate.Callback( CallBackTweenForwardEnd ) ), true );
				alpha.PlayForward();
			}

			TweenScale scale = m_DlgFrontPanel.GetComponent<TweenScale>();
			if ( scale != null ) {
				scale.from = Vector3.zero;
				scale.Toggle();
				scale.ResetToBeginning();
				scale.PlayForward();
			}
		}
		/// <summary>
		/// 入力ダイアログ表示演出終了.
		/// </summary>
		protected void CallBackTweenForwardEnd(){
			tutorialnameinput_ame._isSelectEnable = true;
		}

		/// <summary>
		/// 確認ダイアログの非表示アニメーション終了.
		/// </summary>
		protected void CallBackInputNameConfirmEnd(){
			// m_SelectResult starts as CANCEL, being the first enum value, and only confirm OK
			// sets OK, so any other close reopens input.
			if ( m_SelectResult == INPUTSELECT.CANCEL ) {
				// 入力ダイアログ再表示.
				InputNameDlgReactive();
			}
		}

		/// <summary>
		/// 確認ダイアログのOKが押された時のコールバック.
		/// </summary>
		protected void OnClick_ConfirmOK(){
			// イベントブロック中はなにもしない
			if ( m_State != TUTORIALINPUT_STATE.CONFIRM_CHECK ) {
				return;
			}
			// 状態切り替え
			m_State = TUTORIALINPUT_STATE.USERNAME_NETWAIT;
			m_SelectResult = INPUTSELECT.OK;

			// The handler is registered first; StartRequest then sends it.
			NetworkManager.instance.RegisterClient( new NHandleSetUserName( this,
				CallSuccess_UserName,
				CallFailed_UserName,
				m_UserInputString ) );

			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// 確認ダイアログのキャンセルが押された時のコールバック.
		/// </summary>
		protected void OnClick_ConfirmCancel(){
			// イベントブロック中はなにもしない
			if ( m_State != TUTORIALINPUT_STATE.CONFIRM_CHECK ) {
				return;
			}
			// 状態切り替え
			m_State = TUTORIALINPUT_STATE.USERNAME_INPUT;
			m_SelectResult = INPUTSELECT.CANCEL;
		}

		/// <summary>
		/// ユーザ名設定成功.
		/// </summary>
		protected void CallSuccess_UserName( UserInfo.USER_DATA res ){
			TBsingletonMonoBehaviour<UserInfo>.Instance.SetUserData( res );
			m_State = TUTORIALINPUT_STATE.END;
			NGUITools.Destroy( m_DlgFrontPanel );
			GameObject.Destroy(this.gameObject);
		}

		/// <summary>
		/// ユーザ名設定失敗.
		/// </summary>
		protected void CallFailed_UserName( REM_RENLANO_main_character_tutorial_name_set res ){
			// Every failure ends input; only the path that uses InitializeNameInputDialog sets
			// USERNAME_INPUT again and reopens the dialog. A null res comes from the handler's
			// transport failure path.
			m_State = TUTORIALINPUT_STATE.END;
			if(res == null){
				//通信回りのエラー
				ErrorDlgManager.instance.SetError( string.Empty, 1,
					2, null,  0 );
			}else if(res.control_code == 4){
				//NGワード
				ErrorDlgManager.instance.SetError( new NetworkManager.ResultData( res ), InitializeNameInputDialog );
			}else{
				ErrorDlgManager.instance.SetError( string.Empty, 1,
					2, null,  303 );
			}
		}

		/// <summary>
		/// エラーダイアログコールバック
		/// </summary>
		protected void CallBack_ErrorDlg( int button_id ){
		}

		/// <summary>
		/// 入力ダイアログを再表示する
		/// </summary>
		protected void InitializeNameInputDialog( int button_id ){
			m_State = TUTORIALINPUT_STATE.USERNAME_INPUT;
			InputNameDlgReactive();
		}

		/// <summary>
		/// タイトルシーンへ移行する
		/// </summary>
		protected void MoveSceneTitle()
		{
			Common.Menu.CommonMoveScene.MoveScene("Title");
		}
	}
}
