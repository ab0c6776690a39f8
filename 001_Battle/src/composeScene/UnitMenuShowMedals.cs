/*
 * Runs the medal exchange menu. It loads the medal list and confirmation dialog layouts, fetches
 * the player's medal counts from the server and shows them. Tapping a medal opens a confirmation
 * dialog only if the converted item would stay within its holding limit. Confirming sends an
 * exchange request whose response overwrites the counts, while declining or pressing Escape fades
 * the dialog out. The shared AttractUserInput IsInput lock, this menu's active state and _phase
 * together keep taps from overlapping while a dialog or request is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace composeScene
{
	public class UnitMenuShowMedals : UnitMenuBase
	{
		[SerializeField]
		private Phase	_phase = Phase.NONE;
		
		/// <summary>
		/// Slot i holds the count for item id 10 + i. It is filled in Initialize and overwritten
		/// slot by slot in Success.
		/// </summary>
		public List<int> n_medalStock = new List<int>();

		UnitLayoutShowMedals		_layout;
		UnitDialogConfirmMedals		_dlgCM;
		
		/// <summary>
		/// Zero-based index of the medal last tapped. It is set in convertMedal and read again by
		/// convertButtonY and RegisterConvert.
		/// </summary>
		int						_index;
		/// <summary>
		/// Item ids 10 to 20, 11 entries; a medal's zero-based index picks its id here.
		/// </summary>
		List<int>				_medalList;
		string[]				_medalName = new string[12];
		/// <summary>
		/// Inclusive bound for the name loop (ids 10 to 21, all 12 slots) but exclusive for
		/// _medalList.
		/// </summary>
		int						T_NAME_INDEX = 11;
		
		/// <summary>
		/// convertButtonY only proceeds while this is NONE.
		/// </summary>
		[System.Serializable]
		private enum Phase
		{
			NONE = -1,
			REQUEST_EXCHANGE_EVO_ITEM = 0,
			DLG_FADEOUT_WAIT,
		}
		
		
		public override void SetupLayouts(){
			_layout = _objectManager.LayoutShowMedals;
		}
		
		
		protected override IEnumerator Load(){
			UnitLayoutBase[] layouts = new UnitLayoutBase[]{
				_objectManager.LayoutShowMedals,
				_objectManager.LayoutConfirmMedalsDialog,
			};
			foreach (var layout in layouts){
				// A layout already loaded by an earlier menu is reused as it is.
				if (layout.IsLoaded) continue;
				
				AttractInput.AttractUserInput.Singleton.Load();
				layout.LoadResource();
				// Waits a frame, then polls until loaded, initializes, and leaves the layout
				// hidden and inactive until this menu shows it.
				yield return null;
				while (! layout.IsLoaded){
					yield return null;
				}
				yield return StartCoroutine(layout.Initialize());
				layout.SetActive(false);
				layout.SetVisibility(false);
			}
			yield return null;
			yield return StartCoroutine(FinishedLoad());
		}
		
		
		protected override IEnumerator Initialize(){
			
			// リスト初期化
			n_medalStock.Clear();
			
			_layout = _objectManager.LayoutShowMedals;
			
			// 名前のリスト作成
			for (int i = 0; i <= T_NAME_INDEX; i++){
				_medalName[i] = g_db.ItemParam.get_Name(10 + i);
			}
			_medalList = new List<int>();
			for(int i = 0; i < T_NAME_INDEX; i++){
				_medalList.Add(10 + i);
			}
			
			// 持ってる数取得
			UserInfo.Instance.RequestEvoMaterial();
			NetworkManager.instance.StartRequest();
			
			// Counts are read once the request has ended, from whatever UserInfo then holds.
			while(NetworkManager.instance.IsRunning()){
				yield return null;
			}
			
			// 取得した情報を個々の値に分解
			foreach (int data in UserInfo.Instance.GetevoMedalsHashtable().Values){
				n_medalStock.Add(data);
			}
			
			_layout.initMedals(n_medalStock);

			// 持ってる枚数から現在枚数を適用
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(154));
			_layout.SetVisibility(true);
			
			// Fade-in starts only after this object is active, plus one extra frame.
			while(! gameObject.activeSelf){
				yield return null ;
			}
			yield return null ;
			
			StartFadeIn ();
		}
		
		
		protected override void StartFadeIn (){
			_layout.FrameIn();
			_systemPhase = SystemPhase.FADE_IN;
		}
		
		protected override void PostFadeIn (){
			base.PostFadeIn();
			SetActive(true);
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}
	
		protected override void Main (){
			// After a declined dialog finishes its fade-out, the menu becomes tappable again.
			if(_phase == Phase.DLG_FADEOUT_WAIT && _dlgCM.IsStopAnimation()) {
				_phase = Phase.NONE;
				SetActive(true);
			}
			// Escape acts as No only while the dialog is up and the menu is inactive, the state
			// convertMedal leaves behind.
			if(_dlgCM != null && _dlgCM.IsVisibility() && !IsActive() && brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape)){
				convertButtonN();
			}
		}
		
		protected override void StartFadeOut (){	
			SetActive(false);
			_layout.FrameOut();
			_systemPhase = SystemPhase.FADE_OUT;
		}
		
		protected override void Finish (){
			base.Finish ();
			// Unless _finishedByPushFutter is set, control returns to the top menu.
			if (! _finishedByPushFutter) gameObject.AddComponent<UnitMenuTop>();
		}

		
		protected override bool IsFinishedFade (){
			return _layout.IsStopAnimation();
		}

		private void ReturnedUnitDetail(){
			SetupReturenButton();
		}
		
		protected override void OnClickReturn (){
			if(!IsActive())		return;
			if(AttractInput.AttractUserInput.Singleton.IsInput == true) return ;
			// Locks input so no other tap can start during the fade-out.
			AttractInput.AttractUserInput.Singleton.IsInput = true ;
			
			StartFadeOut() ;
		}
		
		// convert Button Yes
		private void convertButtonY(){
			// 処理に重なりがあったら加える処理を行わない
			if(AttractInput.AttractUserInput.Singleton.IsInput == true) return ;
			AttractInput.AttractUserInput.Singleton.IsInput = true ;
			if(_phase != Phase.NONE){
				return;
			}
			
			// Repeats convertMedal's limit check against the current counts. The converted item id
			// minus 10 is its slot in n_medalStock.
			int targetItemNum 	= g_db.ItemParam.get_ConvertedItem(_medalList[_index])-10;	// マメットになった後のID;
			int addCount 		= g_db.ItemParam.get_Convert_AfterNum(_medalList[_index]);	// マメットになって増加する数
			int limitCount 		= g_db.ItemParam.get_Limit(_medalList[_index]);			// 所持限界数
			
			// マメット数が上限を超えなかったら通信
			if(n_medalStock[targetItemNum] + addCount <= limitCount){
				_dlgCM.SetOtherButtonActive(true);
				_dlgCM.FrameOut();
				StartCoroutine(RegisterConvert());
			}
			else{
				// ×エラーリアクション
				_layout.CreateErrorDialog(delegate(){
					AttractInput.AttractUserInput.Singleton.IsInput = false;
					SetActive(true);
				});
				_dlgCM.FrameOut();
				AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
			}
		}
		
		// 通信成功
		private void Success(Dictionary<int, int> iLists){
			// Response keys are item ids, so slot i reads key i + 10; a map with keys 10 to 20
			// updates all 11 slots. A missing key throws KeyNotFoundException.
			for(int i = 0; i < iLists.Count; i++){
				n_medalStock[i] = iLists[i+10];
				_layout.UpdateMedalNum(i, n_medalStock[i]);
			}
			// 成功してから呼び出し
			
			_layout.ReSetButtonEffect(n_medalStock);
			
			
			SetActive(true);
			_phase = Phase.NONE;
		}
		
		private void Failed(){
			ErrorDlgManager.instance.SetError(string.Empty, 2, 3, null, 0);
		}
		
		
		// convert Button No
		private void convertButtonN(){
			// 処理に重なりがあったら加える処理を行わない
			if(AttractInput.AttractUserInput.Singleton.IsInput == true) return ;
			
			// Unlike the Yes path, the menu stays inactive here until Main sees the dialog
			// animation stop.
			_dlgCM.SetOtherButtonActive(true);
			_layout.ReSetButtonEffect(n_medalStock);
			// フェードアウトで消去
			_dlgCM.FrameOut();
			AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
			_phase = Phase.DLG_FADEOUT_WAIT;
		}
		
		// call back
		// convert medals
		private void convertMedal(GameObject _go){
			// 処理に重なりがあったら加える処理を行わない
			if(!IsActive()) return ;
			if(AttractInput.AttractUserInput.Singleton.IsInput == true) return ;
			AttractInput.AttractUserInput.Singleton.IsInput = true ;
			// Button names take the form Btn_Medal_N with N counted from 1; Btn_Medal_3 gives
			// _index 2, which is item id 12.
			_index				= int.Parse(_go.gameObject.name.Replace("Btn_Medal_", string.Empty)) - 1;
			int _targetItemNum 	= g_db.ItemParam.get_ConvertedItem(_medalList[_index])-10;	// マメットになった後のID;
			int _addCount 		= g_db.ItemParam.get_Convert_AfterNum(_medalList[_index]);	// マメットになって増加する数
			int _limitCount 	= g_db.ItemParam.get_Limit(_medalList[_index]);				// 所持限界数
			
			// マメット数が上限を超えなかったら通信
			if(n_medalStock[_targetItemNum] + _addCount <= _limitCount){
				// _dlgCM is assigned only here, so Main's null check holds until the first medal
				// passes the limit check.
				_dlgCM = _objectManager.LayoutConfirmMedalsDialog;
				AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 1, 0.7f, "FADE_SCREEN");
				
				_dlgCM.SetVisibility(true);

				_dlgCM.Activated(_index);
			}
			else{
				// ×エラーリアクション　「これ以上できません」
				_layout.CreateErrorDialog(delegate(){
					AttractInput.AttractUserInput.Singleton.IsInput = false;
					SetActive(true);
				});
			}
			
			// Both branches leave the menu inactive and release the lock, so the next input must
			// come from the dialog buttons or the error callback.
			SetActive(false);
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}
		
		// マメット交換リクエスト
		private IEnumerator RegisterConvert(){
			// The handler carries the chosen item id and reports back through Success or Failed.
			NetworkManager.instance.RegisterClient(new NHandleExChangeEvoMaterial(this, _medalList[_index], Success, Failed));
			NetworkManager.instance.StartRequest();
			// Set after the request starts, so _phase is never NONE while a trade is running;
			// it goes back once the request has ended, whatever its result.
			_phase = Phase.REQUEST_EXCHANGE_EVO_ITEM;
			
			while(NetworkManager.instance.IsRunning()){
				yield return null;
			}
			// Runs once the request ends, whatever its result: it unlocks input, clears the phase,
			// closes the dialog and fade screen, and re-enables the menu.
			AttractInput.AttractUserInput.Singleton.IsInput = false;	
			_phase = Phase.NONE;
			
			_dlgCM.FrameOut();
			AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
			SetActive(true);
		}
		
		// 交換id_evoメダル用
		private class NHandleExChangeEvoMaterial : NetworkManager.Handler {
			public delegate void Success(Dictionary<int, int> _dmap);
			Success _sucMethod;
			
			public NHandleExChangeEvoMaterial(MonoBehaviour _owner, int _id, Success _sucM, NetworkManager.FailedMethod _failedM) {
				client = CreateWWWClient (_owner, _id);
				method = new NetworkManager.Method (ResponceMethod);
				_sucMethod = _sucM;
				failed = _failedM;
			}
			
			private WWWClient CreateWWWClient (MonoBehaviour _owner, int _id){
				WWWClient client = new WWWClient (
					_owner, 
					"main/character/exchange_evo_material"
				);
				RQM_RENLANO_main_character_exchange_evo_material rqm_exchange = new RQM_RENLANO_main_character_exchange_evo_material();
				// The item id is sent as the request's lid.
				rqm_exchange.exchange_evo_material.setLid(_id);
				rqm_exchange.setRequestData(ref client);
				return client;
			}
			
			private REM_RENLANO_Base ResponceMethod (string _request){
				REM_RENLANO_main_character_exchange_evo_material rem_exchange = new REM_RENLANO_main_character_exchange_evo_material();
				rem_exchange.Init(_request);
				// Success is called only when the server reports the process succeeded; the parsed
				// response is returned either way.
				if(rem_exchange.isProcessSuccess()){
					_sucMethod(rem_exchange.evo_material.h_evo);
				}
				return rem_exchange;
			}
		}
		
		public override void SetActive(bool is_active){
			// The layout is switched first, then the base state.
			_layout.SetActive(is_active);
			base.SetActive(is_active);
		}
	}
}
