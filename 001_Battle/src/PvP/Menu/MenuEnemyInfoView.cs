/*
 * Shows an opponent's profile before a PvP match and lets the player challenge them, ask for a
 * different opponent, or go back. Initialize finds the child UI objects and waits for the shared
 * unit creator and both buttons to be ready. SetupObject then plays the frame-in and asks the
 * server for an opponent only when DataManager holds none. Opponent data goes to LoadOpponentData,
 * which fills the labels, builds three rarity icons and starts three staggered LoadModel
 * coroutines whose load handles are kept in _model_handle. ResetOpponentData stops those loads,
 * releases the handles and destroys both model parents; StartFrameOut with a target menu calls it
 * before leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Unit;
using PvP.Error;
using RequestIF;

namespace PvP.Menu
{
	class MenuEnemyInfoView : MenuBase
	{
		const int NO_PLAYMOTION_INDEX = 3;
		const int PLAY_MOTION_INDEX = 0;

		GameObject obj_label_name;
		GameObject obj_num_trophy;
		GameObject obj_num_defence1;
		GameObject obj_num_defence2;
		GameObject obj_chr_full;
		/// <summary>
		/// Parent for the three icons, created on each load in LoadOpponentData and destroyed by
		/// ResetOpponentData.
		/// </summary>
		GameObject _obj_mdl_set;
		GameObject _obj_rankMatchingSet;
		GameObject obj_btn_rematching;
		GameObject obj_btn_challenge;
		GameObject obj_label_win;
		GameObject obj_label_lose;
		GameObject _obj_parent;
		GameObject _obj_mdl_info_parent;
		/// <summary>
		/// Template created once in Initialize and cloned by createObject for each of the three
		/// icons.
		/// </summary>
		GameObject _obj_mdl;
		/// <summary>
		/// Root object named ModelSet that holds the loaded 3D unit models; ResetOpponentData
		/// destroys it.
		/// </summary>
		GameObject _obj_mdl_set2;
		GameObject _obj_mdl_set3;
		/// <summary>
		/// Holds the challenge button, which SetActive turns on and off together with the menu.
		/// </summary>
		BaseUIButton _return_button;

		/// <summary>
		/// Pairs of child label names and message ids, handed to SetupFixedMessageArray in
		/// Initialize.
		/// </summary>
		static readonly FixedMessageData[] fixed_message_array = new FixedMessageData[6]{
			new FixedMessageData("Label_Defense01",         415),
			new FixedMessageData("Label_Defense02",         416),
			new FixedMessageData("Label_GetTrophy_a",       467),
			new FixedMessageData("Label_GetTrophy_b",       468),
			new FixedMessageData("Label_LossTrophy_a",      469),
			new FixedMessageData("Label_LossTrophy_b",      470)
		};

		/// <summary>
		/// Set by StartLoadOpponentData so ResetOpponentData can stop a load that is still running;
		/// LoadOpponentData sets it back to null when it finishes.
		/// </summary>
		private IEnumerator _setup_data_coroutine;

		/// <summary>
		/// One slot per displayed unit. Each LoadModel clears its own slot when it finishes or when
		/// the unit id is 0, so ResetOpponentData stops only the loads that are still running.
		/// </summary>
		private IEnumerator[] _model_set_coroutine = new IEnumerator[3] { null, null, null };
		
		/// <summary>
		/// ロードしたユニットモデルのハンドルを全て記録し、クリア時に一括削除をかける
		/// </summary>
		List<CommonBattleUnitObjectCreator.LoadHandle> _model_handle = new List<CommonBattleUnitObjectCreator.LoadHandle>();
		/// <summary>
		/// TutorialProcess sets this to a tutorial step id. While it equals IDX_21_Challenge, a
		/// challenge click is accepted even when the menu is inactive. The click sets it back to 0,
		/// which ends TutorialProcess's wait.
		/// </summary>
		private int _command_id = 0;

		/// <summary>
		/// Menuのインスタンスを作成
		/// </summary>
		/// <param name="scene_manager">シーン管理</param>
		/// <returns>作成したインスタンス</returns>
		public static MenuEnemyInfoView CreateComponent(SceneManager scene_manager)
		{
			
			// Builds the canvas from the P_BATTLE_INFO table entry and activates it before this
			// component is attached and bound to the scene manager.
			GameObject create_object = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(CanvasData.ID.P_BATTLE_INFO);
			create_object.SetActive(true);

			MenuEnemyInfoView result = create_object.AddComponent<MenuEnemyInfoView>().SetupManager<MenuEnemyInfoView>(scene_manager);
			return result;
		}

		public override IEnumerator LoadResource()
		{
			return base.LoadResource();
		}

		public override IEnumerator Initialize()
		{
			obj_label_name = transform.Find("Label_PlayerName").gameObject;
			obj_num_trophy = transform.Find("Num_Trophy_Set01").gameObject;
			obj_num_defence1 = transform.Find("Num_Defense_Set01a").gameObject;
			obj_num_defence2 = transform.Find("Num_Defense_Set01b").gameObject;
			obj_chr_full = transform.Find("Chr_Full").gameObject;
			_obj_rankMatchingSet = transform.Find("RankMatch_Set").gameObject;
			obj_btn_rematching = _obj_rankMatchingSet.transform.Find("Btn_Pass").gameObject;
			obj_btn_challenge = _obj_rankMatchingSet.transform.Find("Btn_Challenge").gameObject;
			obj_label_win = _obj_rankMatchingSet.transform.Find("Label_GetTrophy").gameObject;
			obj_label_lose = _obj_rankMatchingSet.transform.Find("Label_LossTrophy").gameObject;

			// LoadModel and ResetOpponentData both use the unit creator. If it is missing, it is
			// created here, and this method waits until the instance exists and reports that it is
			// initialized.
			if(CommonBattleUnitObjectCreator.instance == null) {
				CommonBattleUnitObjectCreator.CreateInstance();
				while(CommonBattleUnitObjectCreator.instance == null || !CommonBattleUnitObjectCreator.instance.isInitialize) {
					yield return null;
				}
			}

			GameObject button_object = null;
			BaseUIButton btn = null;

			// BaseUIButton finishes initializing on a later frame, so each click callback is
			// registered only after isInitialized turns true.
			button_object = SearchObject(_obj_rankMatchingSet, "Btn_Challenge");
			BaseUIButton battle_button = button_object.AddComponent<BaseUIButton>();
			while(!battle_button.isInitialized) {
				yield return null;
			}
			battle_button.RegisterDefaultClickCallback(OnClickGoToBattle);
			// The challenge button, not a back button, is what SetActive toggles through this
			// field.
			_return_button = battle_button;

			button_object = SearchObject(_obj_rankMatchingSet, "Btn_Pass");
			btn = button_object.AddComponent<BaseUIButton>();
			while(!btn.isInitialized) {
				yield return null;
			}
			btn.RegisterDefaultClickCallback(OnClickRematchingButton);


			_obj_mdl_info_parent = transform.parent.gameObject;

			// The model icon template is created once here and cloned three times for every
			// opponent load.
			_obj_mdl = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(CanvasData.ID.P_BTL_ICON_MDL);

			SetupFixedMessageArray(fixed_message_array);

			 _tweenController = gameObject.AddComponent<TweenController>();
			_tweenController.RegisterTweenAnimations(gameObject);
			AttachFont(gameObject);

			// Set last, so code that waits for initialization sees every field already assigned.
			isInitialized = true;
		}

		/// <summary>
		/// メニュー状態設定
		/// </summary>
		/// <param name="data_manager">ゲーム管理用クラス</param>
		/// <param name="finishedCallback">終了通知</param>
		public override IEnumerator SetupObject(DataManager data_manager, Action finishedCallback)
		{
			_obj_rankMatchingSet.SetActive(true);

			_sceneManager.ShowHeaderView();

			yield return null;

			bool loaded_flag = false;
			// StartFrameIn reports completion through the callback. The loop polls the flag, so
			// the return callback and the opponent setup begin only after the frame-in ends.
			StartFrameIn(() => { loaded_flag = true; });
			while(!loaded_flag) {
				yield return null;
			}
			SetupReturnCallback();
			bool result = false;
			// finishedCallback runs inside resultAction. It fires on success and on a server error
			// result, but not when the request returns no result at all.
			yield return StartCoroutine(SetupOpponentData((_result) => {
				result = _result;
				finishedCallback();
			}));
		}

		/// <summary>
		/// 相手ユーザーデータ設定
		/// </summary>
		/// <param name="resultAction">実行結果</param>
		protected IEnumerator SetupOpponentData(Action<bool> resultAction)
		{
			// 他ユーザーデータを設定
			DataManager data_manager = DataManager.GetObject();
			// An opponent already stored by an earlier screen is reused; the request below runs
			// only when none is stored.
			MatchingUserData target_user_data = data_manager.OpponentUserData;

			if(target_user_data == null) {
				// 相手のデータがない場合は取得
				bool is_get_full_energy_player = false;
				NHGetMatchingUserData.ResultData request_result = null;
				NetworkManager.ConfirmNetworkErrorMethod custom_error_method = (code, status) => {
					// 自然回復の専用エラーコードを記録する
					if(status == 18) {
						is_get_full_energy_player = true;
					}
					return false;
				};
				yield return StartCoroutine(NHGetMatchingUserData.StartRequest(this, (result) => {
					request_result = result;
				}, custom_error_method));

				// When the response is missing, the global error manager is given the error and
				// the coroutine ends without calling resultAction.
				if(request_result == null) {
					ErrorDlgManager.instance.SetError(string.Empty, 2);
					yield break;
				} else if(request_result.result == false) {
					// The dialog's closing category chooses where to go: a platoon failure goes to
					// TOP, a natural recovery restarts the scene at TOP, and a confirm failure
					// returns to the event info view. Each of these clears the stored opponent.
					// Any other category stays on this menu.
					yield return StartCoroutine(ShowErrorDialog(request_result, false, (dialog_category) => {
						switch(dialog_category)
						{
							case DialogCategory.FAILED_CREATE_PLATOON: {
								// 自陣編成時の作成失敗はトップへ
								this.StartFrameOut(PvPMenuType.TOP, () => {
									DataManager.GetObject().ResetOpponentUserData();
									_sceneManager.ChangeMenu(PvPMenuType.TOP, false);
								});
								break;
							}
							case DialogCategory.NATURAL_RECOVERY_TIMING: {
								// 回復満タン日時以上に経過していた場合は、専用コードでバトルTOPに戻して回復を促す
								StartFrameOut(() => {
									DataManager.GetObject().ResetOpponentUserData();
									SceneManager.StartScene(PvPMenuType.TOP);
								});
								break;
							}
							case DialogCategory.FAILED_CONFIRM_DATA: {
								// 対応待ち中で敵が見つからない
								this.StartFrameOut(PvPMenuType.EVENT_INFO_VIEW, () => {
									DataManager.GetObject().ResetOpponentUserData();
									_sceneManager.ChangeMenu(PvPMenuType.EVENT_INFO_VIEW, false);
								});
								break;
							}
							default: {
								break;
							}
						}
					}));
					resultAction(false);
					yield break;
				} else {
					data_manager.SetupOpponentUserData(request_result.userData);
				}
			}

			// Opponents that were already stored and opponents just fetched both reach the display
			// path here.
			StartLoadOpponentData(data_manager.OpponentUserData);

			resultAction(true);

			yield break;
		}

		/// <summary>
		/// 終了
		/// </summary>
		/// <param name="type">遷移先画面</param>
		/// <param name="callback">終了通知</param>
		protected override void StartFrameOut(PvPMenuType type, Action callback)
		{
			// Stops model loads and releases the models before leaving, so no unit load keeps
			// running into the next menu.
			ResetOpponentData();

			// Turns off the back key and menu input so a second transition can't start during the
			// frame-out.
			SetActiveBackKey(false);

			SetActive(false);

			_sceneManager.HideHeaderView(type);

			base.StartFrameOut(type, callback);
		}

		/// <summary>
		/// 「戻る」のコールバック
		/// </summary>
		protected override void OnClickReturn()
		{
			// Ignores clicks while the menu is inactive; the menu goes inactive as soon as a
			// transition or dialog starts.
			if (!IsActive()) {
				return;
			}

			StartFrameOut(PvPMenuType.EVENT_INFO_VIEW, () => {
				DataManager.GetObject().ResetOpponentUserData();
				_sceneManager.ChangeMenu(PvPMenuType.EVENT_INFO_VIEW, false);
			});
		}


		private void OnClickGoToBattle(int _)
		{
			// During tutorial step IDX_21_Challenge the click is accepted even when the menu is
			// inactive; otherwise an inactive menu ignores it.
			if(_command_id != BattleTutorialManager.IDX_21_Challenge && !IsActive()) {
				return;
			}
			_command_id = 0;
			SetActive(false);

			StartFrameOut(PvPMenuType.SELECT_PLATOON, () => {
				_sceneManager.ChangeMenu(PvPMenuType.SELECT_PLATOON);
			});
		}

		private void OnClickRematchingButton(int _)
		{
			if (!IsActive()) {
				return;
			}

			// Turned off so clicks are ignored while the dialogs below are open.
			SetActive(false);

			StartCoroutine(StartShowConfirmRematchingDialog());
		}

		private IEnumerator StartShowConfirmRematchingDialog()
		{
			int controlCode = 0;
			bool isRepairAttackCount = false;
			// Maps a dialog category to the next screen, using the same transitions as
			// SetupOpponentData. The default case turns the menu back on so the player can try
			// again.
			Error.DialogManage.ClosedCallback errorCallback = (errorDialogCategory) => {
				switch(errorDialogCategory)
				{
					case DialogCategory.FAILED_CREATE_PLATOON: {
						StartFrameOut(PvPMenuType.TOP, () => {
							DataManager.GetObject().ResetOpponentUserData();
							_sceneManager.ChangeMenu(PvPMenuType.TOP, false);
						});
						break;
					}
					case DialogCategory.NATURAL_RECOVERY_TIMING: {
						StartFrameOut(() => {
							DataManager.GetObject().ResetOpponentUserData();
							SceneManager.StartScene(PvPMenuType.TOP);
						});
						break;
					}
					case DialogCategory.FAILED_CONFIRM_DATA: {
						StartFrameOut(PvPMenuType.EVENT_INFO_VIEW, () => {
							DataManager.GetObject().ResetOpponentUserData();
							_sceneManager.ChangeMenu(PvPMenuType.EVENT_INFO_VIEW, false);
						});
						break;
					}
					case DialogCategory.REQUEST_REPAIR_ATTACK_COUNT: {
						isRepairAttackCount = true;
						break;
					}
					default: {
						SetActive(true);
						break;
					}
				}
			};

			// たまたま最後の1回の時にリトライして攻撃回数が戻ってたらやり直し
			if (_sceneManager.GetLastAttackCount() == 0) {
				bool isRepair = false;
				// The callback gives whether attacks were restored and a control code. A non-zero
				// code is passed to errorCallback as a dialog category.
				yield return StartCoroutine(_sceneManager.ShowRepairAttackDialog((isRepairAttack, retCode) => {
					isRepair = isRepairAttack;
					controlCode = retCode;
				}));

				// 回復させてない場合はYesで攻撃回数消化になるので終わる
				if (isRepair == false) {
					SetActive(true);
					yield break;
				}

				if (controlCode != 0) {
					errorCallback(controlCode);
					yield break;
				}
			}

			bool isReturn = false;
			// bRet is true when the player chooses to go back; false goes on to re-matching.
			yield return StartCoroutine(_sceneManager.ShowConfirmRematchingDialog((bRet) => {
				isReturn = bRet;
			}));

			// 戻る場合
			if (isReturn) {
				SetActive(true);
				yield break;
			}

			// 再マッチング
			DataManager.GetObject().ResetOpponentUserData();
			// Started without waiting for it, so this coroutine ends here while the re-match
			// request goes on.
			StartCoroutine(SetupRematchingOpponentData((setupResult) => {
				SetActive(true);// 再度押せるように
				SetActiveBackKey(true);//戻るボタンを押せるように
			}));
		}

		/// <summary>
		/// リマッチング実行
		/// </summary>
		protected IEnumerator RequestReMatching(Action<bool> resultAction, Error.DialogManage.ClosedCallback closedCallback)
		{
			// リマッチングでの各対戦相手設定
			NHGetReMatchingUserData.ResultData request_result = null;
			NetworkManager.ConfirmNetworkErrorMethod custom_error_method = (code, status) => {
				return false;
			};
			yield return StartCoroutine(NHGetReMatchingUserData.StartRequest(this, (result) => {
				request_result = result;
			}, custom_error_method));

			// A missing response only raises the global error; neither callback is called.
			if (request_result == null) {
				ErrorDlgManager.instance.SetError(string.Empty, 2);
			} else if (request_result.result == false) {
				// The error dialog passes its closing category to closedCallback, which either
				// starts a screen transition or marks that a repair was requested.
				yield return StartCoroutine(ShowErrorDialog(request_result, false, closedCallback));

				resultAction(false);
				yield break;
			} else {
				DataManager data_manager = DataManager.GetObject();

				//自分のデータを設定(サーバーで生成されたもの)
				data_manager.SetupPlayerData(request_result.playerData);

				//相手のデータを設定
				data_manager.SetupOpponentUserData(request_result.userData);

				// The new opponent replaces the one on screen; LoadOpponentData clears the old
				// models first.
				StartLoadOpponentData(data_manager.OpponentUserData);

				resultAction(true);

				yield break;
			}
		}

		/// <summary>
		/// 再マッチング用の対戦相手取得
		/// </summary>
		IEnumerator SetupRematchingOpponentData(Action<bool> resultAction)
		{
			int controlCode = 0;
			bool isRepairAttackCount = false;
			Error.DialogManage.ClosedCallback errorCallback = (dialog_category) => {
				switch(dialog_category)
				{
					case DialogCategory.FAILED_CREATE_PLATOON: {
						StartFrameOut(PvPMenuType.TOP, () => {
							DataManager.GetObject().ResetOpponentUserData();
							_sceneManager.ChangeMenu(PvPMenuType.TOP, false);
						});
						break;
					}
					case DialogCategory.NATURAL_RECOVERY_TIMING: {
						StartFrameOut(() => {
							DataManager.GetObject().ResetOpponentUserData();
							SceneManager.StartScene(PvPMenuType.TOP);
						});
						break;
					}
					case DialogCategory.FAILED_CONFIRM_DATA: {
						StartFrameOut(PvPMenuType.EVENT_INFO_VIEW, () => {
							DataManager.GetObject().ResetOpponentUserData();
							_sceneManager.ChangeMenu(PvPMenuType.EVENT_INFO_VIEW, false);
						});
						break;
					}
					case DialogCategory.REQUEST_REPAIR_ATTACK_COUNT: {
						isRepairAttackCount = true;
						break;
					}
					default: {
						SetActive(true);
						break;
					}
				}
			};

			// 攻撃回数が残っていない場合は回復を確認
			if (_sceneManager.GetLastAttackCount() == 0) {
				bool isRepair = false;
				yield return StartCoroutine(_sceneManager.ShowRepairAttackDialog((isRepairAttack, retCode) => {
					isRepair = isRepairAttack;
					controlCode = retCode;
				}));

				if (isRepair == false) {
					SetActive(true);
					yield break;
				}

				if (controlCode != 0) {
					errorCallback(controlCode);
					yield break;
				}
			}

			bool isSuccess = false;
			yield return StartCoroutine(RequestReMatching((result_action) => {
				isSuccess = result_action;
			}, errorCallback));

			// 攻撃回数の回復を要求された場合
			if (isRepairAttackCount) {
				bool isRepairRetry = false;
				yield return StartCoroutine(_sceneManager.ShowRepairAttackDialog((isRepairAttack, retCode) => {
					isRepairRetry = isRepairAttack;
					controlCode = retCode;
				}));

				if (isRepairRetry == false) {
					SetActive(true);
					yield break;
				}

				if (controlCode != 0) {
					errorCallback(controlCode);
					yield break;
				}
				// The request is retried only once; a second repair request during this retry is
				// not acted on here.
				yield return StartCoroutine(RequestReMatching((result_action) => {
					isSuccess = result_action;
				}, errorCallback));
			}

			// Reached after a request or a retry, turning input back on.
			SetActive(true);
		}

		/// <summary>
		/// Stored so ResetOpponentData can stop this load if it is still running.
		/// </summary>
		void StartLoadOpponentData(MatchingUserData user_data) {
			_setup_data_coroutine = LoadOpponentData(user_data);

			StartCoroutine(_setup_data_coroutine);
		}

		IEnumerator LoadOpponentData(MatchingUserData userData, Action callback = null)
		{
			// Clears any earlier opponent's models and icons, so repeated loads do not pile up
			// objects.
			ResetOpponentData();

			obj_label_name.GetComponent<UILabel> ().text = userData.Name;
			SetNumber(obj_num_trophy, userData.Trophy);
			SetNumber(obj_num_defence1, userData.DefenseCount);
			SetNumber(obj_num_defence2, userData.DefenseWin);
			obj_label_win.GetComponent<UILabel> ().text = userData.WinTrophyNum.ToString ();
			obj_label_lose.GetComponent<UILabel> ().text = userData.LoseTrophyNum.ToString ();

			_sceneManager.SetUnitStandSprite(obj_chr_full, userData.MainUnitId);

			_obj_mdl_set = new GameObject();
			_obj_mdl_set.name = "ModelInfoList";
			// The icons go under the global front panel, found by absolute path, rather than under
			// this menu.
			_obj_mdl_set.transform.parent = transform.Find("/2DUI/FrontPanel");
			_obj_mdl_set.transform.localPosition = Vector3.zero;
			_obj_mdl_set.transform.localScale = Vector3.one;
			
			//全てがLoadEndしてからじゃないとステータスが反映されないので、キャッシュしておく
			GameObject[] obj = new GameObject[3];

			// Icon positions are 150 units apart on x (-400, -250, -100) at a fixed y of -250.
			Vector3[] vec = new Vector3[3] {
				new Vector3(-400f, -250f, 0f),
				new Vector3(-250f, -250f, 0f), 
				new Vector3(-100f, -250f, 0f)
			};

			// Each slot has its own callback that places its model at a fixed spot, from left to
			// right.
			Gacha.UnitDataLoad.CallModel_LoadEnd[] cbObj = new Gacha.UnitDataLoad.CallModel_LoadEnd[3] {
					new Gacha.UnitDataLoad.CallModel_LoadEnd(this.CallBackUnitModelLoadEnd1),
					new Gacha.UnitDataLoad.CallModel_LoadEnd(this.CallBackUnitModelLoadEnd2),
					new Gacha.UnitDataLoad.CallModel_LoadEnd(this.CallBackUnitModelLoadEnd3)
			};

			// Reads exactly three entries of DrawUnitIds; only the first slot gets the leader
			// mark.
			for (int i = 0; i < 3; ++i) {

				// A unit id of 0 still gets an icon here; LoadModel skips the 3D model for it.
				int unitId = userData.DrawUnitIds[i];

				obj[i] = createObject(_obj_mdl_set, _obj_mdl, vec[i]);
				obj[i].SetActive(true);
				this.setRarity(obj[i], unitId, i == 0);
				obj[i].SetActive(true);
			}

			// レイヤー変更
			layerChange(_obj_mdl_set, "FrontGUI");

			//既に相手の3体モデルを呼び出している場合は削除
			GameObject last_player_model = GameObject.Find("ModelSet");
			if (last_player_model != null) {
				GameObject.Destroy(last_player_model);
			}

			// New root for the 3D models, created at the scene root; the lookup by name just above
			// depends on this name.
			GameObject temp_parent = new GameObject("ModelSet");
			_obj_mdl_set2 = temp_parent;

			for(int i = 0; i < 3; ++i) {
				int unitId = userData.DrawUnitIds[i];

				// The loads are staggered by index: slot 0 starts at once, slot 1 after 0.5 s and
				// slot 2 after 1 s.
				_model_set_coroutine[i] = LoadModel(i, unitId, temp_parent, cbObj[i], obj[i], i == 0);

				StartCoroutine(_model_set_coroutine[i]);
			}

			// callback runs after the loads have started, not after they finish.
			if(callback != null) {
				callback();
			}

			_setup_data_coroutine = null;

			yield break;
		}

		void ResetOpponentData() {
			// Model loads are stopped first, so none can add a handle after the list is cleared
			// below.
			if(_model_set_coroutine != null) {
				for(int i = 0; i < _model_set_coroutine.Length; ++i) {
					if(_model_set_coroutine[i] != null) {
						StopCoroutine(_model_set_coroutine[i]);
					}
				}
			}

			CommonBattleUnitObjectCreator.LoadHandle temp_unit_handle = null;
			for(int i = 0; i < _model_handle.Count; ++i) {
				temp_unit_handle = _model_handle[i];
				// Each handle recorded by LoadModel is released through the creator before the
				// list is emptied.
				CommonBattleUnitObjectCreator.instance.RemoveHandle(temp_unit_handle);
			}
			_model_handle.Clear();
			// Runs on every reset, even when no handles were held.
			CommonBattleUnitObjectCreator.instance.Rest();

			if(_setup_data_coroutine != null) {
				StopCoroutine(_setup_data_coroutine);
			}

			// The null checks let this run on the first load, when nothing has been built yet.
			if(_obj_mdl_set2 != null) {
				Destroy(_obj_mdl_set2);
			}

			if(_obj_mdl_set != null)
			{
				Destroy(_obj_mdl_set);
			}
		}

		// モデル用のオブジェクト生成
		GameObject createObject(GameObject parent, GameObject obj, Vector3 pos)
		{
			// The template is cloned rather than moved. The position is local to the parent, and
			// rotation is reset in world space.
			GameObject tempObj = Instantiate(obj) as GameObject;
			tempObj.transform.parent = parent.transform;
			tempObj.transform.localPosition = pos;
			tempObj.transform.localScale = Vector3.one;
			tempObj.transform.rotation = Quaternion.identity;

			return tempObj;
		}
    
		IEnumerator LoadModel (int index, int unitId, GameObject parent, Gacha.UnitDataLoad.CallModel_LoadEnd callback, GameObject modelInfoObj, bool isStop = false)
		{
			//ユニットがない場合は何もしない
			if(unitId == 0)
			{
				_model_set_coroutine[index] = null;
				yield break;
			}

			//実際は各キャラロード時に微ラグがあり、同時ロードだと3Dゲージ表示順が若干おかしくなるので、時間差を与える
			yield return new WaitForSeconds(index * 0.5f);

			// The handle is recorded before loading finishes, so a reset during the load can still
			// release it.
			CommonBattleUnitObjectCreator.LoadHandle unit_object = CommonBattleUnitObjectCreator.instance.CreateUnitObject(unitId, parent);
			_model_handle.Add(unit_object);
			// Loading advances by calling LoadUpdate once per frame until complete_load is set.
			while(!unit_object.complete_load) {
				unit_object.LoadUpdate();
				yield return null;
			}

			//読み込み中アイコンを非表示
			GameObject load_mdl = BaseComponent.SearchObject (modelInfoObj, "Icon_MdlLoading");
			load_mdl.SetActive(false);

			//コールバック実行
			if (callback != null)
			{
				// The slot's callback positions the model before it is made visible below.
				callback(unit_object._handle_battleunit.gameObject);
			}

			//完成したら表示させる(ポジションは表示前にCallback内で変更されてる事が前提)
			unit_object._handle_battleunit.SetVisibility(true);
			unit_object._handle_battleunit.modelObj.SetVisibility(true);//キャラのディフォルトモーションも始める
			unit_object._handle_battleunit.modelObj.SetRendererVisibility(true);

			// Clearing the slot marks this load as finished, so a later reset will not try to stop
			// it.
			_model_set_coroutine[index] = null;
		}

		// モデルの配置(左)
		void CallBackUnitModelLoadEnd1(GameObject obj)
		{
			// The three models are 2.95 apart on x (-7.5, -4.55, -1.6), all scaled to 1.5 at y
			// -3.5; this one is turned 190 degrees about y.
			obj.transform.localPosition = new Vector3(-7.5F, -3.5F, 0.0F);
			obj.transform.localScale = new Vector3(1.5F, 1.5F, 1.5F);//ディフォルト3.25が基本
			obj.transform.rotation = Quaternion.Euler(new Vector3(0.0F, 190.0F, 0.0F));
		}

		// モデルの配置(左)
		void CallBackUnitModelLoadEnd2(GameObject obj)
		{
			// Middle slot, 2.95 to the right of the first, turned 192 degrees.
			obj.transform.localPosition = new Vector3(-4.55F, -3.5F, 0.0F);
			obj.transform.localScale = new Vector3(1.5F, 1.5F, 1.5F);//ディフォルト3.25が基本
			obj.transform.rotation = Quaternion.Euler(new Vector3(0.0F, 192.0F, 0.0F));
		}

		// モデルの配置(左)
		void CallBackUnitModelLoadEnd3(GameObject obj)
		{
			// Right slot, another 2.95 to the right at -1.6, turned 195 degrees.
			obj.transform.localPosition = new Vector3(-1.6F, -3.5F, 0.0F);
			obj.transform.localScale = new Vector3(1.5F, 1.5F, 1.5F);//ディフォルト3.25が基本
			obj.transform.rotation = Quaternion.Euler(new Vector3(0.0F, 195.0F, 0.0F));
		}

		// レアリティをセット
		void setRarity(GameObject setObj, int unitId, bool isLeader)
		{
			// The rarity comes from the unit parameter table and is written into the icon as a
			// number; the LeaderMark child is shown only for the first slot.
			int rarity = g_db.UnitParam.get_rarity(unitId);

			BaseComponent.SetNumber(setObj, rarity, 1);
			setObj.transform.Find ("LeaderMark").gameObject.SetActive (isLeader);//リーダ判定追加
		}

		void layerChange(GameObject _obj,string setLayer) {
			// Recurses through the hierarchy, so every descendant gets the same layer.
			_obj.layer = LayerMask.NameToLayer (setLayer);

			for (int i = 0; i < _obj.transform.childCount; ++i) {
				layerChange(_obj.transform.GetChild (i).gameObject, setLayer);
			}
		}

		public override void SetActive(bool isActive)
		{
			// The challenge button is switched on and off together with the menu.
			_return_button.SetActive(isActive);
			base.SetActive(isActive);
		}

		public override IEnumerator TutorialProcess(int commandId)
		{
			// Only IDX_21_Challenge sets _command_id. For any other id, with _command_id at 0, the
			// loop below ends at once.
			switch(commandId)
			{
				//------------攻撃押下
				case BattleTutorialManager.IDX_21_Challenge:
				//-------------------
				{
					_command_id = commandId;
					break;
				}
			}
			// Waits until OnClickGoToBattle clears the id, so this tutorial step ends when the
			// challenge button is pressed.
			while(_command_id != 0)
			{
				yield return null;
			}
		}

	}
}
