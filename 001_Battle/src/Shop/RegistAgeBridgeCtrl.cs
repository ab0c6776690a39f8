/*
 * Runs a modal birth year and month entry flow in the shop with three dialogs: the main age
 * dialog, a scroll picker for year or month, and a confirmation dialog. The owner calls
 * SetRegistAgeDlg once and then OnUpdate every frame; button handlers mostly set flags and start
 * closing tweens, and OnUpdate notices when a child dialog has been destroyed and restores labels,
 * button locks and the Escape action. The chosen values and whether the user confirmed are kept in
 * BridgeSettingParam, read through getBridgeStatus, and eventEnd becomes true once the main dialog
 * object is gone. The escapeInput delegate routes the Escape key to whichever dialog is on top.
 */
using UnityEngine;
using TBsys;

namespace Shop
{
//------------------------------------------------------------------------
// 年齢確認ブリッジ
//------------------------------------------------------------------------
	public class RegistAgeBridgeCtrl
	{
		/// <summary>
		/// Action run when Escape is pressed; each dialog that opens or returns to the top
		/// reassigns escapeInput.
		/// </summary>
		private delegate void EscapeInput();
		
		/// <summary>
		/// Result of the flow: decideYear and decideMonth hold the label text picked in the scroll
		/// dialog, "--" until chosen, and registBridge is set by EraseRegistAgeDlg, true only
		/// through the confirmation OK path.
		/// </summary>
		public class BridgeSettingParam
		{
			protected bool _registBridge;
			protected string _decideYear = string.Empty;
			protected string _decideMonth = string.Empty;
			
			public string decideYear
			{
				get{return _decideYear;}
				set{_decideYear = value;}
			}
			public string decideMonth
			{
				get{return _decideMonth;}
				set{_decideMonth = value;}
			}
			public bool registBridge
			{
				get{return _registBridge;}
				set{_registBridge = value;}
			}
		}	
		
		// パブリック変数.
		//============================================================.
		protected bool _endEvent;
 
        /// <summary>
        /// Set by OnUpdate once regist_age_dlg reads as null, which in Unity also holds after the
        /// GameObject has been destroyed.
        /// </summary>
        public bool eventEnd
		{
			get { return _endEvent; }
		}
		 
		public BridgeSettingParam getBridgeStatus
		{
			get{ return settingParameter;}
		}
		 
		/// <summary>
		/// Always false; nothing in this class sets it.
		/// </summary>
		public bool reConnectButtonPush
		{
			// getterのみ.
			get{ 
				return false;
			}
		}
		 
		// インテーラル変数.
		//============================================================.

		// 年齢確認ダイアログ.
		GameObject regist_age_dlg = null;
		/// <summary>
		/// Guard shared by the main dialog's four buttons so only one press acts; it is cleared
		/// again by OnUpdate or by CallBack_BirthDayImcompleteMessage when the main dialog becomes
		/// usable.
		/// </summary>
		bool isAgeDlgClick = false;

		// 生月日ダイアログ.
		GameObject birthDayScroll_dlg = null;
		/// <summary>
		/// Set when the picker's button is pressed; together with birthDayScroll_dlg reading null
		/// it tells OnUpdate that the picker has closed and its value should be shown.
		/// </summary>
		bool isScrollDlgBtn = false;
		/// <summary>
		/// Chooses whether the picker edits the year (true) or the month (false).
		/// </summary>
		bool isScrollYear = false;

		// 確認ダイアログ.
		GameObject confirm_dlg = null;
		/// <summary>
		/// Guard so only one of the confirmation dialog's two buttons acts.
		/// </summary>
		bool isConfirm = false;

		bool isCreateAdgeDlg = false;
		/// <summary>
		/// Set only by the confirmation cancel; OnUpdate waits for confirm_dlg to be destroyed and
		/// then shows the main dialog again.
		/// </summary>
		bool isCloseConfirmDlg = false;

		// 入力ロックのボタン配列.
		UIButton[] lockButton;

		/// <summary>
		/// Created by SetRegistAgeDlg; every other method reads it, so SetRegistAgeDlg must run
		/// first.
		/// </summary>
		BridgeSettingParam settingParameter;

		EscapeInput escapeInput = null;

		public void OnUpdate()
		{
			// Runs every frame; once the main dialog is destroyed, the end flag is set and the
			// fade named "FADE_SCREEN" created in SetRegistAgeDlg is removed.
			if(regist_age_dlg == null)
			{
				_endEvent = true;
				AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
			}
			
			// ダイアログの外部の処理.
			if(brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT,KeyCode.Escape,false,false,false,false)){
				// Escape goes to the delegate of the top dialog, e.g. cancel on the main dialog or
				// OK on the picker.
				if(escapeInput != null)escapeInput();
			}

			// The picker is destroyed by its TweenControl after the closing tween, so this branch
			// runs only after the animation, copying the picked values to the year and month
			// button labels and unlocking the main dialog.
			if( isScrollDlgBtn && birthDayScroll_dlg == null ){
				isAgeDlgClick = false;
				isScrollDlgBtn = false;

				// The BirthYear button label receives decideYear and the BirthMonth button label
				// receives decideMonth.
				Transform monthTrans = regist_age_dlg.transform.Find("Btn_Set/Btn_BirthYear/Label_BtnTxt");
				UIToolCommon.SetLabelText(monthTrans, settingParameter.decideYear);
				Transform yearTrans = regist_age_dlg.transform.Find("Btn_Set/Btn_BirthMonth/Label_BtnTxt");
				UIToolCommon.SetLabelText(yearTrans, settingParameter.decideMonth);

				for(int i = 0; i < lockButton.Length; i++)
				{
					lockButton[i].enabled = true;
				}
			}

			// 年齢確認完了ダイアログの処理.
			if(isCloseConfirmDlg && confirm_dlg == null ){
				// The confirmation was cancelled and its object destroyed: the hidden main dialog
				// is shown again, unlocked, and Escape acts as its cancel once more.
				regist_age_dlg.SetActive(true);

				isAgeDlgClick = false;
				for(int i = 0; i < lockButton.Length; i++){
					lockButton[i].enabled = true;
				}

				isCloseConfirmDlg = false;
				escapeInput = OnClick_RegistBirthDayCancel;
			}
		}

		//------------------------------------------------------------------------
		// 年齢確認ダイアログ処理.
		//------------------------------------------------------------------------
		public void SetRegistAgeDlg()
		{
            // Main dialog setup: button input is switched off and a fade named "FADE_SCREEN" is
            // added behind the dialog; OnUpdate deletes that same name when the flow ends.
            AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(false);
            AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 1, 0.7f, "FADE_SCREEN");
			// ダイアログ生成.
			settingParameter = new BridgeSettingParam();
			settingParameter.decideYear = "--";
			settingParameter.decideMonth = "--";
			settingParameter.registBridge = false;

			// Slots 0 to 3 hold the year, month, cancel and OK buttons; the lock loops enable or
			// disable all four together.
			lockButton = new UIButton[4];

			// The confirmation dialog uses the same packed object; here its BirthYear_Set area is
			// hidden, while CreateConfirmDlg hides Btn_Set instead.
			regist_age_dlg = ShopSceneManager.instance.InstantiatePackedObject(278);
            AttractInput.AttractUserInput.Singleton.SettingRodinFont(regist_age_dlg);

			// 使わないスクロールなのでオブジェクトを切ります.
			Transform disableTrans;

			disableTrans = regist_age_dlg.transform.Find("BirthYear_Set");
			disableTrans.gameObject.SetActive(false);

			// ヘッダー/生月日テキスト挿入しへーす.
			Transform trans;
			
			trans = regist_age_dlg.transform.Find("Label_DialogHeader");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_header(211));
			trans = regist_age_dlg.transform.Find("Label_Text_001");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_message(211));
			trans = regist_age_dlg.transform.Find("Label_Text_002");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_message(212));
			trans = regist_age_dlg.transform.Find("Label_Text_003");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_message(213));
		 
			//--------------------------------------
			trans = regist_age_dlg.transform.Find("Btn_Set/Btn_BirthYear");

			// Each button is wired and stored only when its UIButton component is found.
			UIButton button = trans.GetComponent<UIButton>();
			if (button != null) {
				button.onClick.Add(new EventDelegate(OnClick_RegistBirthDayYear));
				lockButton[0] = button;
				
			}
			
			//--------------------------------------
			trans = regist_age_dlg.transform.Find("Btn_Set/Btn_BirthMonth");
			button = trans.GetComponent<UIButton>();
			if (button != null) {
				button.onClick.Add(new EventDelegate(OnClick_RegistBirthDayMonth));
				lockButton[1] = button;				
			}
			
			//=======================================
			trans = regist_age_dlg.transform.Find("Btn_Dialog_L");
			button = trans.GetComponent<UIButton>();
			if (button !=null) {
				button.onClick.Add(new EventDelegate(OnClick_RegistBirthDayCancel));
				lockButton[2] = button;
				
				Transform button_txt = trans.Find("Label_BtnTxt");				
				UIToolCommon.SetLabelText(button_txt, g_db.UIMessageTable.get_btnL_Text(211));
			}
			//--------------------------------------
			trans = regist_age_dlg.transform.Find("Btn_Dialog_R");
			button = trans.GetComponent<UIButton>();
			if (button !=null) {
				button.onClick.Add(new EventDelegate(OnClick_RegistBirthDayOK));
				lockButton[3] = button;
				
				Transform button_txt = trans.Find("Label_BtnTxt");				
				UIToolCommon.SetLabelText(button_txt, g_db.UIMessageTable.get_btnR_Text(211));
			}

			// TweenControl plays the opening animation, and the closing code later reads this
			// component to schedule the destruction.
			Common.Menu.TweenControl tweenGroup = regist_age_dlg.AddComponent<Common.Menu.TweenControl>();
			tweenGroup.StartGroup(1);

			// Escape on the main dialog acts as cancel.
			escapeInput = OnClick_RegistBirthDayCancel;
		}

		//------------------------------------------------------------------------
		// 確認ダイアログを生成.
		//------------------------------------------------------------------------
		public void CreateConfirmDlg( ){
			// Resets the guard so the confirmation buttons respond, then builds the dialog from
			// the main dialog's packed object with the picked year and month shown.
			isConfirm = false;
			confirm_dlg = ShopSceneManager.instance.InstantiatePackedObject(278);
            AttractInput.AttractUserInput.Singleton.SettingRodinFont(confirm_dlg);

			Transform trans;
			
			trans = confirm_dlg.transform.Find("BirthYear_Set/Label_Text_005");
			UIToolCommon.SetLabelText(trans, settingParameter.decideYear);
			trans = confirm_dlg.transform.Find("BirthYear_Set/Label_Text_006");
			UIToolCommon.SetLabelText(trans, settingParameter.decideMonth);		
			
			trans = confirm_dlg.transform.Find("Label_DialogHeader");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_header(211));

			trans = confirm_dlg.transform.Find("Label_Text_001");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_message(217));
			trans = confirm_dlg.transform.Find("Label_Text_002");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_message(212));
			trans = confirm_dlg.transform.Find("Label_Text_003");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_message(213));
			
			// ボタンを消す.
			trans = confirm_dlg.transform.Find("Btn_Set");
			// The year and month buttons are hidden because the confirmation only shows the
			// values.
			trans.gameObject.SetActive(false);
			
			trans = confirm_dlg.transform.Find("Btn_Dialog_L");
			UIButton button = trans.GetComponent<UIButton>();
			
			if (button != null) {
				button.onClick.Add(new EventDelegate(OnClick_ConfirmCancel));

			Transform button_txt = trans.Find("Label_BtnTxt");
			UIToolCommon.SetLabelText(button_txt, g_db.UIMessageTable.get_btnL_Text(217));
			}
			
			//--------------------------------------
			trans = confirm_dlg.transform.Find("Btn_Dialog_R");
			button = trans.GetComponent<UIButton>();
			
			if (button != null) {
				button.onClick.Add(new EventDelegate(OnClick_ConfirmOK));

				Transform button_txt = trans.Find("Label_BtnTxt");
				UIToolCommon.SetLabelText(button_txt, g_db.UIMessageTable.get_btnR_Text(217));
			}

			Common.Menu.TweenControl tweenGroup = confirm_dlg.AddComponent<Common.Menu.TweenControl>();
			tweenGroup.StartGroup(1);

			// Escape on the confirmation acts as its cancel.
			escapeInput = OnClick_ConfirmCancel;
		}
		
		//------------------------------------------------------------------------
		// 年齢確認ダイアログ破棄.
		//------------------------------------------------------------------------
		void EraseRegistAgeDlg( bool setParam ){
			// Stores the result, plays the main dialog's tweens backwards and schedules its
			// destruction after the alpha tween's duration; OnUpdate then sees null and ends the
			// flow.
			settingParameter.registBridge = setParam;

			TweenAlpha alphaAnime = regist_age_dlg.GetComponent<TweenAlpha>();
			alphaAnime.PlayReverse();
			
			TweenScale scaleAnime = regist_age_dlg.GetComponent<TweenScale>();
			scaleAnime.PlayReverse();
			
			Common.Menu.TweenControl tweenComponent = regist_age_dlg.GetComponent<Common.Menu.TweenControl>();
			tweenComponent.SetDestroyTime(alphaAnime.duration);
		}

		//------------------------------------------------------------------------
		// 誕生日選択ダイアログを生成.
		//------------------------------------------------------------------------
		void CreateScrollBirthDayDlg( bool isSelectYear ){
			Transform trans;

			// Clearing the flag lets the new picker's button act once.
			isScrollYear = isSelectYear;
			isScrollDlgBtn = false;

			// Picker dialog: only the scroll view for the chosen value stays active and is moved
			// to the FrontGUI layer, the other one is switched off.
			birthDayScroll_dlg = ShopSceneManager.instance.InstantiatePackedObject(279);
            AttractInput.AttractUserInput.Singleton.SettingRodinFont(birthDayScroll_dlg);

			trans = birthDayScroll_dlg.transform.Find("Label_DialogHeader");
			UIToolCommon.SetLabelText(trans, g_db.UIMessageTable.get_header(214));

			if(isSelectYear){
				trans = birthDayScroll_dlg.transform.Find("Scroll ViewYear");
				trans.gameObject.layer = LayerMask.NameToLayer("FrontGUI");

				trans = birthDayScroll_dlg.transform.Find("Scroll ViewMonth");
				trans.gameObject.SetActive(false);
			}
			else{
				trans = birthDayScroll_dlg.transform.Find("Scroll ViewMonth");
				trans.gameObject.layer = LayerMask.NameToLayer("FrontGUI");

				trans = birthDayScroll_dlg.transform.Find("Scroll ViewYear");
				trans.gameObject.SetActive(false);
			}

			// ボタンを設置.
			trans = birthDayScroll_dlg.transform.Find ("Btn_Dialog_C");
			
			UIButton scrollDlg_button = trans.GetComponent<UIButton> ();
			// UIButton is a Unity object, so this test is false when the component is missing.
			if (scrollDlg_button) {
				scrollDlg_button.onClick.Add (new EventDelegate (OnClick_ScrollDlgBtn));				
			}
			
			Transform scrollDlg_button_txt = trans.Find("Label_BtnTxt");
			UIToolCommon.SetLabelText(scrollDlg_button_txt, g_db.UIMessageTable.get_btnC_Text(214));

			Common.Menu.TweenControl tweenGroup = birthDayScroll_dlg.AddComponent<Common.Menu.TweenControl>();
			tweenGroup.StartGroup(1);

			// Escape in the picker acts like its button, so it also commits the centered value.
			escapeInput = OnClick_ScrollDlgBtn;
		}		

		//------------------------------------------------------------------------
		// 誕生年ボタンを押したら.
		//------------------------------------------------------------------------
		public void OnClick_RegistBirthDayYear(){

			// Locks all four main buttons while the picker is open; OnUpdate unlocks them after
			// the picker is destroyed.
			if(isAgeDlgClick)return;
			isAgeDlgClick = true;
			for(int i = 0; i < lockButton.Length; i++){
				lockButton[i].enabled = false;
			}

			CreateScrollBirthDayDlg(true);
		}
		
		//------------------------------------------------------------------------
		// 誕生月ボタンを押したら.
		//------------------------------------------------------------------------
		public void OnClick_RegistBirthDayMonth(){
			// Same as the year button but opens the picker on the month scroll view.
			if(isAgeDlgClick)return;
			isAgeDlgClick = true;
			for(int i = 0; i < lockButton.Length; i++){
				lockButton[i].enabled = false;
			}

			CreateScrollBirthDayDlg(false);  
		}

		//------------------------------------------------------------------------
		// 誕生日設定キャンセルを押したら.
		//------------------------------------------------------------------------
		public void OnClick_RegistBirthDayCancel(){
			// Cancel closes the main dialog with registBridge false; the buttons stay locked
			// because the dialog is being destroyed.
			if(isAgeDlgClick)return;
			isAgeDlgClick = true;
			for(int i = 0; i < lockButton.Length; i++){
				lockButton[i].enabled = false;
			}

			EraseRegistAgeDlg(false);
		}
		
		//------------------------------------------------------------------------
		// 誕生日設定ボタンを押したら.
		//------------------------------------------------------------------------
		public void OnClick_RegistBirthDayOK(){

			// Both branches hide the main dialog instead of destroying it; the incomplete-date
			// dialog's callback or OnUpdate after a confirmation cancel shows it again.
			if(isAgeDlgClick)return;
			isAgeDlgClick = true;
			for(int i = 0; i < lockButton.Length; i++){
				lockButton[i].enabled = false;
			}

			//年月が選択されていない場合
			if(settingParameter.decideMonth == "--" || settingParameter.decideYear == "--"){
				CommonDlgCtrl002 incompleteDlg;
				incompleteDlg = UIToolCommon.CreateCommonDialog();
				
				incompleteDlg.CommonDlg02_Initialize(
					false, 305,
					CallBack_BirthDayImcompleteMessage,
					true, false, "FADE_SCREEN", 1	);
			}
			else{
				//年月が選択されている場合
				//=======================================
				CreateConfirmDlg();
			}
			regist_age_dlg.SetActive(false);
		}
		//------------------------------------------------------------------------
		// ダイアログを戻す
		//------------------------------------------------------------------------
		protected void CallBack_BirthDayImcompleteMessage( ){
			
			
			// Runs when the incomplete-date dialog closes: unlocks the main buttons and shows the
			// main dialog again so the user can pick the missing value.
			isAgeDlgClick = false;
			for(int i = 0; i < lockButton.Length; i++){
				lockButton[i].enabled = true;
			}

			regist_age_dlg.SetActive( true );
		}
		
		//------------------------------------------------------------------------
		// 誕生日設定OKボタンを押したら.
		//------------------------------------------------------------------------
		public void OnClick_ScrollDlgBtn(){
			// The picked value is the text of the UILabel currently centered by UICenterOnChild,
			// so if the month scroll is centered on a label reading "4", decideMonth becomes "4".
			if(isScrollDlgBtn)return;
			isScrollDlgBtn = true;


			if(isScrollYear){
				Transform objTrans = birthDayScroll_dlg.transform.Find("Scroll ViewYear/BirthYear_Set");
				UICenterOnChild scrollComp = objTrans.GetComponent<UICenterOnChild>();
				GameObject selectLabel = scrollComp.centeredObject;
				settingParameter.decideYear = selectLabel.GetComponent<UILabel>().text;
			}
			else{
				Transform objTrans = birthDayScroll_dlg.transform.Find("Scroll ViewMonth/BirthMonth_Set");
				UICenterOnChild scrollComp = objTrans.GetComponent<UICenterOnChild>();
				GameObject selectLabel = scrollComp.centeredObject;
				settingParameter.decideMonth = selectLabel.GetComponent<UILabel>().text;
			}

			// isScrollDlgBtn stays true after the tween is started, which is what lets OnUpdate
			// apply the value once the picker is destroyed.
			TweenAlpha alphaAnime = birthDayScroll_dlg.GetComponent<TweenAlpha>();
			alphaAnime.PlayReverse();
			
			TweenScale scaleAnime = birthDayScroll_dlg.GetComponent<TweenScale>();
			scaleAnime.PlayReverse();
			
			Common.Menu.TweenControl tweenComponent = birthDayScroll_dlg.GetComponent<Common.Menu.TweenControl>();
			tweenComponent.SetDestroyTime(alphaAnime.duration);
		}

		//------------------------------------------------------------------------
		// 確認ダイアログのキャンセルボタンを押したら.
		//------------------------------------------------------------------------
		protected void OnClick_ConfirmCancel(){

			// Closes the confirmation with its tweens and sets isCloseConfirmDlg so OnUpdate
			// reopens the hidden main dialog after destruction.
			if(isConfirm) return;
			isConfirm = true;
			//=======================================

			// アニメーション終了イベント.
			TweenAlpha alphaAnime = confirm_dlg.GetComponent<TweenAlpha>();
			alphaAnime.PlayReverse();
			
			TweenScale scaleAnime = confirm_dlg.GetComponent<TweenScale>();
			scaleAnime.PlayReverse();
			
			Common.Menu.TweenControl tweenComponent = confirm_dlg.GetComponent<Common.Menu.TweenControl>();
			tweenComponent.SetDestroyTime(alphaAnime.duration);
			//=======================================
			isCloseConfirmDlg = true;
		}
		//------------------------------------------------------------------------
		// 確認ダイアログのOKボタンを押したら.
		//------------------------------------------------------------------------
		protected void OnClick_ConfirmOK(){
			// Closes the confirmation, records registBridge true, then destroys the main dialog at
			// once with NGUITools.Destroy, so OnUpdate reports eventEnd without waiting for its
			// closing tween.
			if(isConfirm) return;
			isConfirm = true;

			// アニメーション終了イベント.
			TweenAlpha alphaAnime = confirm_dlg.GetComponent<TweenAlpha>();
			alphaAnime.PlayReverse();
			
			TweenScale scaleAnime = confirm_dlg.GetComponent<TweenScale>();
			scaleAnime.PlayReverse();
			
			Common.Menu.TweenControl tweenComponent = confirm_dlg.GetComponent<Common.Menu.TweenControl>();
			tweenComponent.SetDestroyTime(alphaAnime.duration);
			//=======================================

			EraseRegistAgeDlg( true );

            NGUITools.Destroy(regist_age_dlg);
		}
	}
}
