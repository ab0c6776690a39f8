/*
 * Runs the multiplayer matching top screen. Initialize resets MatchingManager timers, handlers and
 * flags, loads the ScreenID assets, then reuses each panel found under "2DUI" or creates it from
 * the object table. It fills the mission info and optional host reward panels and, on first visit,
 * runs the multi tutorial. The host and guest buttons set the role and next state on
 * MatchingManager and play reverse tweens, but a host who lacks AP is first sent through the
 * CheckMissionAble purchase and AP-recovery dialogs. _selectable gates every click handler, and
 * _resetFlg decides whether Finish destroys or only hides the panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AttractInput;
using TB_DEBUGDEVICE;
using Tutorial;

namespace Matching
{
    /// <summary>
    /// マッチングトップ.
    /// </summary>
    public class MatchingTop : MatchingBase
    {
        /** 値の説明
         * 0          : START_CANCEL用
         * 1          : MATCH_CANCEL用
         * 2          : Win_MatchingMissionInfo_Set
         * 3          : Win_MatchingBg_Set
         * 4          : Win_MatchingHostReward_Set
         */

        private class CObjectIndex
        {
            /// <summary>
            /// Slots in _objList; they follow the order of the ScreenID array, so the two must
            /// change together.
            /// </summary>
            public const int BTN_MATCHING01 = 0;
            public const int BTN_MATCHING02 = 1;
            public const int WIN_MATCHINGMISSIONINFO_SET = 2;
            public const int WIN_MATCHINGBG = 3;
            public const int WIN_MATCHINGHOSTREWARD_SET = 4;

        }

        /// <summary>
        /// Bit in UserInfo.UnlockTutorialFlg marking the first multi tutorial as done; it is tested
        /// with &amp; in Initialize and set with |= once the tutorial ends.
        /// </summary>
        private const int MULTI_TUTORIAL_FLG = 8;

        /// <summary>
        /// Set true only by OnClickReturn; Finish then destroys all five panels instead of hiding
        /// three of them.
        /// </summary>
        protected bool _resetFlg = false;
        /// <summary>
        /// Input gate for all three click handlers: false while loading and after any accepted
        /// click, true from StartFadeIn, and set true again when a CheckMissionAble dialog ends
        /// without moving on.
        /// </summary>
        private bool _selectable = false;

        public MatchingTop()
        {

        }

        /// <summary>
        /// A new array is built on each access; its length sizes _objList and its entries are the
        /// assets queued for loading.
        /// </summary>
        public override int[] ScreenID
        {
            get
            {
                int[] ids = new int[]
                {
                    (int)EObjectTable.eMATCHING_001_SET01,  // 0: START_CANCEL
                    (int)EObjectTable.eMATCHING_002_SET01,  // 1: MATCH_CANCEL
                    (int)EObjectTable.eMISSIONINFO,         // 2: Win_MatchingMissionInfo_Set
                    (int)EObjectTable.eMATCHING_BG,         // 3: Win_MatchingBg_Set
                    (int)EObjectTable.eMATCHING_HOST_REWARD, // 4: Win_MatchingHostReward_Set
                };
                return ids;
            }
        }

        /// <summary>
        /// Initalize this instance.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            // Every flag is cleared here so that a rerun of Initialize starts from the same state.
            _selectable = false;

            _resetFlg = false;

            // Five slots; slot 4 stays null when no host reward panel is shown, which is why
            // Finish and TopAllPlayReverseObject null-check it.
            _objList = new GameObject[this.ScreenID.Length];
            _tweenList = new List<GameObject>();
            _tweenList.Clear();

            // 通信待ち開始しているかもしれないので
            MatchingManager.Instance.StopRPC_timeOut();
            MatchingManager.Instance._rpcWaitCount = 0;

            // The matching timer is paused and its count hidden, so no countdown runs on this
            // screen.
            MatchingManager.Instance.PauseTimer();
            MatchingManager.Instance.ActiveTimerCount(false);

            //ハンドラ初期化
            BattleClient.Client.Instance.onRecivedStartSettingActionOrderResult = null;
            BattleClient.Client.Instance.onReceivedMemberCollectingNotify = null;

            //ミッション変更可能フラグセット
            MatchingManager.Instance._missionChangeable = false;
            MatchingManager.Instance._matchingStarted = false;
			MatchingManager.Instance._matchingPUID = 0;

			// Marks this screen as the active matching top for other MatchingManager users; the
			// PUID and started flag are reset just above.
			MatchingManager.Instance._matchingTopActive = true;

            DebugDeviceLogPrint._printLog = false;

            // マルチ注意メッセージ
            AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header((int)EUIMessageTableIndex.MESSAGE_01));

            // UI読み込み
            var ass = new Common.Menu.MultiLoad.UIAssetLoad();
            ass.Initialize();
            // Each ScreenID asset is queued, and the loader is then polled once per frame while
            // _loadStart stays true.
            for (int i = 0; i < ScreenID.Length; ++i)
            {
                ass.AddLoadAsset(ScreenID[i]);
            }

            //で、完了を待つだけ、っと
            while (ass._loadStart)
            {
                ass.OnUpdate();
                yield return null;
            }

            var obj2DUI = GameObject.Find("2DUI");
            // Without a "2DUI" root the coroutine ends here, leaving _loadEnd false and every
            // _objList slot null.
            if (obj2DUI == null)
            {
                yield break;
            }

            // A panel already under 2DUI is reactivated and its tweens replayed forward; otherwise
            // it is created from the object table, and no tween is started for it here.
            Transform btnTrans1 = obj2DUI.transform.Find("Btn_Matching_001_Set01");

            if (btnTrans1 == null)
            {
                _objList[0] = AttractUserInput.Singleton.CreateObjectFromTable((int)EObjectTable.eMATCHING_001_SET01);
            }
            else
            {
                btnTrans1.gameObject.SetActive(true);
                _objList[0] = btnTrans1.gameObject;
                UIToolCommon.PlayTween<TweenAlpha>(_objList[0].transform, true);
                UIToolCommon.PlayTween<TweenScale>(_objList[0].transform, true);
            }
            SetButtonEvent(_objList[0], (int)EObjectTable.eMATCHING_001_SET01);

            Transform btnTrans2 = obj2DUI.transform.Find("Btn_Matching_002_Set01");

            if (btnTrans2 == null)
            {
                _objList[1] = AttractUserInput.Singleton.CreateObjectFromTable((int)EObjectTable.eMATCHING_002_SET01);
            }
            else
            {
                btnTrans2.gameObject.SetActive(true);
                _objList[1] = btnTrans2.gameObject;
                UIToolCommon.PlayTween<TweenAlpha>(_objList[1].transform, true);
                UIToolCommon.PlayTween<TweenScale>(_objList[1].transform, true);
            }
            SetButtonEvent(_objList[1], (int)EObjectTable.eMATCHING_002_SET01);

            Transform infoTrans = obj2DUI.transform.Find("Win_MatchingMissionInfo_Set01");

            if (infoTrans == null)
            {
                _objList[2] = AttractUserInput.Singleton.CreateObjectFromTable((int)EObjectTable.eMISSIONINFO);
            }
            else
            {
                infoTrans.gameObject.SetActive(true);
                _objList[2] = infoTrans.gameObject;
                var trs = infoTrans.Find("UnderLine");
                trs.GetComponent<UISprite>().enabled = true;
                UIToolCommon.PlayTween<TweenAlpha>(_objList[2].transform, true);
            }

            Transform bgTrans = obj2DUI.transform.Find("Win_MatchingBg_Set01");

            if (bgTrans == null)
            {
                _objList[3] = AttractUserInput.Singleton.CreateObjectFromTable((int)EObjectTable.eMATCHING_BG);
            }
            else
            {
                bgTrans.gameObject.SetActive(true);
                _objList[3] = bgTrans.gameObject;
                UIToolCommon.PlayTween<TweenAlpha>(_objList[3].transform, true);
            }

            int missionId = MissionMgr.MissionManager.Instance._missionID;
            int host_bonus_type = g_db.MissionBattleParam.get_host_bonus_type(missionId);
            var mission = UserInfo.RecvMissionListData(missionId);
            var host_message = mission.multi_host_message;

            // The reward panel appears only when both the mission's host bonus type is nonzero and
            // its host message is non-empty; with bonus type 0 it is skipped even if a message
            // exists, and slot 4 stays null.
            if (host_bonus_type != 0 && !string.IsNullOrEmpty(host_message))
            {
                var rewardTrans = obj2DUI.transform.Find("Win_MatchingHostReward_Set01");
                GameObject hostRewardObj = null;
                if (rewardTrans == null)
                {
                    hostRewardObj = _objList[4] = AttractUserInput.Singleton.CreateObjectFromTable((int)EObjectTable.eMATCHING_HOST_REWARD);
                    // The font is set only on a freshly created panel; a reused one keeps what it
                    // already has.
                    AttractUserInput.Singleton.SettingRodinFont(hostRewardObj);
                }
                else
                {
                    hostRewardObj = _objList[4] = rewardTrans.gameObject;
                    hostRewardObj.SetActive(true);
                    UIToolCommon.PlayTween<TweenAlpha>(_objList[4].transform, true);
                    UIToolCommon.PlayTween<TweenScale>(_objList[4].transform, true);
                }

                // ホスト報酬メッセージ
                var label = hostRewardObj.transform.FindChild("Label_hostReward").GetComponent<UILabel>();
                // The label is searched by child name and receives the mission's host message
                // text.
                if (label != null)
                {
                    label.text = host_message;
                }
            }

            // ミッション情報セット
            SetMissionInfo();

            // Host choice is cleared, and the escape input routes to OnClickReturn until
            // CheckMissionAble swaps it out.
            MatchingManager.Instance._isHostSelected = false;
            MatchingManager.Instance._escapeInput = OnClickReturn;

            // Loading is reported finished before the tutorial runs, so the tutorial may still be
            // active after this flag is true.
            _loadEnd = true;

            //　マルチの初回チュートリアル処理
            if (SelectStageSceneManager.Instance._mode == SelectStageSceneManager.SELECT_MODE.MULTI && (UserInfo.UnlockTutorialFlg & MULTI_TUTORIAL_FLG) == 0)
            {
                // Reached only in MULTI mode while the tutorial bit is clear; flags 5 give 5 & 8 =
                // 0 and run it, while flags 12 give 8 and skip it.
                if (OutGameTutorialSystem.instance == null)
                {
                    OutGameTutorialSystem.CreateInstance();
                }
                OutGameTutorialSystem.instance.CreateTutorialObject();

                while (true)
                {
                    // Polls once per frame until the tutorial system has built its packed object.
                    if (OutGameTutorialSystem.instance.tutorialPackedObject != null)
                    {
                        break;
                    }
                    yield return null;
                }

                // Both matching buttons and the back button are locked for the tutorial's whole
                // run and unlocked only after isRunning turns false.
                _objList [0].GetComponentInChildren<UIButton> ().isEnabled = false;
                _objList [1].GetComponentInChildren<UIButton> ().isEnabled = false;
                UIImageButton imgback = GameObject.Find ("2DUI/FrontPanel/Main_BackBtn").GetComponent<UIImageButton> ();
                imgback.AllowTouchEvent = false;

                yield return StartCoroutine (AttractUserInput.Singleton.WaitStopLoading ());
				// If the main MULTI tutorial does not start, the MULTI_START task is started
				// instead.
				if (!OutGameTutorialSystem.instance.StartTutorial((int)ETutorialTask_Multi.MULTI))
                {
					OutGameTutorialSystem.instance.StartTutorialTask((int)ETutorialTask_Multi.MULTI_START);
				}

				while(OutGameTutorialSystem.instance.isRunning)
                {
					yield return null;
				}

				_objList [0].GetComponentInChildren<UIButton> ().isEnabled = true;
				_objList [1].GetComponentInChildren<UIButton> ().isEnabled = true;
                imgback.AllowTouchEvent = true;

				// The bit is set locally and the progress sent, so the next Initialize skips this
				// block.
				UserInfo.UnlockTutorialFlg |= MULTI_TUTORIAL_FLG;
				UserInfo.SendTutorialProgress((int)ETutorialTask_Multi.MULTI);
            }
        }

        protected override void PostRequest()
        {
        }

        protected override void PostFadeIn()
        {

        }

        protected override void StartFadeIn()
        {
            // Input opens as the fade-in phase begins.
            _selectable = true;
            _statePhase = STATE_PHASE.FADE_IN;
        }

        protected override void Main()
        {

        }

        public override void Finish()
        {
            // Leaving by return destroys every panel. Any other exit hides only the host button,
            // guest button and reward panel, leaving mission info and background as they are.
            if (_resetFlg)
            {
                //全部消す
                if (_objList[0] != null)
                {
                    Destroy(_objList[0]);
                }
                if (_objList[1] != null)
                {
                    Destroy(_objList[1]);
                }
                if (_objList[2] != null)
                {
                    Destroy(_objList[2]);
                }
                if (_objList[3] != null)
                {
                    Destroy(_objList[3]);
                }
                if (_objList[4] != null)
                {
                    Destroy(_objList[4]);
                }
            }
            else
            {
				if (_objList [0] != null) {
					_objList [0].SetActive (false);
				}
				if (_objList [1] != null) {
					_objList [1].SetActive (false);
				}
				if (_objList [4] != null) {
					_objList [4].SetActive (false);
				}
            }
        }

        /// <summary>
        /// Ignored while a touch is in progress, outside the MAIN phase, or when input is closed.
        /// Otherwise it marks the panels for destruction, requests RETURNSTAGE and reverses all
        /// objects through the base class.
        /// </summary>
        protected override void OnClickReturn()
        {
            //エフェクトの管理
            if (AttractUserInput.Singleton.IsTouching)
            {
                return;
            }
            if (_statePhase != STATE_PHASE.MAIN)
            {
                return;
            }
            if (!_selectable)
            {
                return;
            }


            _statePhase = STATE_PHASE.FADE_OUT;
            _resetFlg = true;
            _selectable = false;
			MatchingManager.Instance.SetNextState( MatchingManager.MATCHING_STATE.RETURNSTAGE );
            AllPlayReverseObject();
        }

        /// <summary>
        /// Unlike OnClickReturn, this does not check _statePhase. It compares current AP with the
        /// mission's cost: AP 5 against cost 10 opens CheckMissionAble, while AP 10 against cost 10
        /// goes straight to hosting.
        /// </summary>
        protected void OnClickMatchingHost()
        {
            //エフェクトの管理
            if (AttractUserInput.Singleton.IsTouching)
            {
                return;
            }
            if (!_selectable)
            {
                return;
            }

            _selectable = false;

            var ap = TBsingletonMonoBehaviour<UserInfo>.Instance.GetAp();
            int missionID = MissionMgr.MissionManager.Instance._missionID;
            var needAp = g_db.MissionBattleParam.get_APValue(missionID);
            if (ap < needAp)
            {
                //マッチングまで進めない
                StartCoroutine (CheckMissionAble ());
            }
            else
            {
                MatchingHostProcess();
            }
        }

        /// <summary>
        /// Called directly on a host click and also as the close callback of the AP-consumed
        /// dialog. It leaves _selectable as the caller set it, which is false on both paths.
        /// </summary>
        protected void MatchingHostProcess()
        {
			MatchingManager.Instance.MatchRole = MatchingManager.MTYPE.HOST;
            _statePhase = STATE_PHASE.FADE_OUT;
			MatchingManager.Instance.SetNextState( MatchingManager.MATCHING_STATE.HOST_MATCHING_TYPE );
			MatchingManager.Instance._dummyMatchingType = 123456;
			MatchingManager.Instance._isHostSelected = true;
			TopAllPlayReverseObject();
		}

        /// <summary>
        /// The guest path has no AP check; it sets the GUEST role with a matching type of 0.
        /// </summary>
        protected void OnClickJoinGuest()
        {
            //エフェクトの管理
            if (AttractUserInput.Singleton.IsTouching)
            {
                return;
            }
            if (!_selectable)
            {
                return;
            }

            _selectable = false;
            _statePhase = STATE_PHASE.FADE_OUT;
			MatchingManager.Instance.MatchRole = MatchingManager.MTYPE.GUEST;
			MatchingManager.Instance.SetNextState( MatchingManager.MATCHING_STATE.GUEST_MATCHING_TYPE );
			MatchingManager.Instance._dummyMatchingType = 0;
			MatchingManager.Instance._isHostSelected = false;
			TopAllPlayReverseObject();
		}


        /// <summary>
        /// Reverses only the host button, guest button and reward panel and records them in
        /// _tweenList; mission info and background keep showing, as in Finish's hide branch.
        /// </summary>
        private void TopAllPlayReverseObject()
        {
            //トゥイーン実行
            if (_objList[0] != null)
            {
                PlayBack(_objList[0]);
                _tweenList.Add(_objList[0]);
            }
            if (_objList[1] != null)
            {
                PlayBack(_objList[1]);
                _tweenList.Add(_objList[1]);
            }
            if (_objList[4] != null)
            {
                PlayBack(_objList[4]);
                _tweenList.Add(_objList[4]);
            }
        }

        /// <summary>
        /// Only the two matching button ids get a handler, attached to the first UIButton among the
        /// children; any other id is ignored.
        /// </summary>
        private void SetButtonEvent(GameObject btnObject, int id)
        {
            if (id == (int)EObjectTable.eMATCHING_001_SET01)
            {
                UIButton comp = btnObject.GetComponentInChildren<UIButton>();
                if (comp != null)
                {
                    comp.onClick.Add(new EventDelegate(OnClickMatchingHost));
                }
            }
            else if (id == (int)EObjectTable.eMATCHING_002_SET01)
            {
                UIButton comp = btnObject.GetComponentInChildren<UIButton>();
                if (comp != null)
                {
                    comp.onClick.Add(new EventDelegate(OnClickJoinGuest));
                }
            }
        }

        /// <summary>
        /// ミッション情報をセットする
        /// </summary>
        private void SetMissionInfo()
        {
            // Must run after slot 2 is filled, since it dereferences that panel and its children
            // without null checks.
            int missionId = MissionMgr.MissionManager.Instance._missionID;
            int stageID = MissionMgr.MissionManager.Instance._selectStageID;
            var trsGob = _objList[(int)CObjectIndex.WIN_MATCHINGMISSIONINFO_SET];

            AttractUserInput.Singleton.SettingRodinFont(trsGob);

            Transform trs = trsGob.transform.Find("Label_MissionTitle");
            string missionName = g_db.MissionBattleParam.get_missionName(missionId);
            string stageName = g_db.StageParam.get_stageName(stageID);
            // The title joins the stage name, a space, then the mission name inside an NGUI hex
            // colour tag; stage "A" and mission "B" give "A [BF1E56]B[-]".
            trs.GetComponent<UILabel>().text = (stageName + " " + "[BF1E56]" + missionName + "[-]");

            trs = trsGob.transform.Find("Label_WaitMessage");
            trs.GetComponent<UILabel>().text = "";

            trs = trsGob.transform.Find("UnderLine");
            trs.GetComponent<UISprite>().enabled = true;
        }

        private IEnumerator CheckMissionAble()
        {
            // Escape input is disabled for the dialogs and restored only on the paths that give
            // control back to this screen.
            MatchingManager.Instance._escapeInput = null;
            bool skiproutine = false;

            //確認ダイアログ
            bool dlgwait = false;
            // The close callback ends the wait loop below; dlgwait is set true after the dialog is
            // created, and the left-button callback marks a cancel.
            var common = MatchingManager.Instance.CreateCommonDlg((int)EUIMessageTableIndex.MESSAGE_PURCHASE, () =>
            {
                dlgwait = false;
            }
            );
			// The purchase price comes from the shop table and is also fed into the AP-consumed
			// message later.
			int apdia1 = (g_db.ShopParam.get_limitNumber (7));
            var numdata = new int[1] { apdia1 };
            var messageStr = AttractUserInput.Singleton.ExchangeMessageString(g_db.UIMessageTable.get_message((int)EUIMessageTableIndex.MESSAGE_PURCHASE), numdata);
            common.SetOverWriteMainText(messageStr);
            dlgwait = true;
            common.SetClickCallL(() =>
            {
                _selectable = true;
                skiproutine = true;
            }
            );

            while (dlgwait)
            {
                yield return null;
            }
            // On cancel, input and escape are restored and nothing else happens.
            if (skiproutine)
            {
				MatchingManager.Instance._escapeInput = OnClickReturn;
                //何もしない
                yield break;
            }

            //フェードアウトが終わるのを待つ
            while (true)
            {
                // Waits until the dialog object is gone or inactive, then until no "FADE_SCREEN"
                // object exists, before opening another dialog.
                if (common.gameObject == null)
                {
                    break;
                }
                else if (common.gameObject && !common.gameObject.activeSelf)
                {
                    break;
                }

                yield return null;
            }

            //フェードアウトが終わるのを待つ
            while (true)
            {
                GameObject obj = GameObject.Find("FADE_SCREEN");
                if (obj == null)
                {
                    break;
                }
                yield return null;
            }

            // A price above the diamond count opens the lack-money dialog; with price 50 and 30
            // diamonds it opens, with 50 and 50 it does not.
            if (apdia1 > TBsingletonMonoBehaviour<UserInfo>.Instance.GetDiamond())
            {
                skiproutine = false;

                //確認ダイアログ　ダイヤが足りない場合のみ
                dlgwait = true;
                bool gotoshop = false;
                common = MatchingManager.Instance.CreateCommonDlg((int)EUIMessageTableIndex.MESSAGE_DIALOG_LACK_MONEY_LAUNCH_SHOP, () =>
                {
                    dlgwait = false;
                }
                );

                // Only the right button sets gotoshop; any other close returns control to this
                // screen.
                common.SetClickCallR(() =>
                {
                    skiproutine = true;
                    gotoshop = true;		//	ショップへとジャンプするので、何もしちゃだめだよ
                }
                );

                while (dlgwait)
                {
                    yield return null;
                }

                // Going to the shop fades out toward the "Shop" scene through RETURN_TO_ANYSCENE,
                // and _selectable stays false.
                if (gotoshop)
                {
                    _statePhase = STATE_PHASE.FADE_OUT;
                    MatchingManager.Instance.NextSceneName = "Shop";
                    MatchingManager.Instance.SetNextState(MatchingManager.MATCHING_STATE.RETURN_TO_ANYSCENE);
                    TopAllPlayReverseObject();
                }
                else
                {
                    _selectable = true;
					MatchingManager.Instance._escapeInput = OnClickReturn;
                }

                yield break;
            }

            // APを使用できるかをサーバに問い合わせる
            SelectStageSceneManager.Instance.RequestRecoverAP();

            // The AP recovery request is polled until the network manager stops running.
            while (NetworkManager.instance.IsRunning())
            {
                yield return null;
            }

            // Result code 4 waits for the registered error dialog to clear. An empty ErrorCode
            // raises a RECOVERAP error dialog. Any other error falls straight through to reopening
            // input.
            bool currentcheck = false;
            if (SelectStageSceneManager.Instance.IsRecoverAPError())
            {
                if (SelectStageSceneManager.Instance.RecoverAPResult().Code == 4)
                {
                    currentcheck = true;
                }
                else if (SelectStageSceneManager.Instance.RecoverAPResult().ErrorCode == string.Empty)
                {
                    ErrorDlgManager.instance.SetError(string.Empty, (int)ErrorDlgManager.ERROR_TYPE.RECOVERAP);
                }
            }
            else
            {
                //確認ダイアログ
                dlgwait = true;
                // On success the AP-consumed dialog opens with MatchingHostProcess as its close
                // callback, and the coroutine ends with _selectable false and escape input still
                // null.
                common = MatchingManager.Instance.CreateCommonDlg((int)EUIMessageTableIndex.MESSAGE_DIALOG_AP_CONSUMED, MatchingHostProcess);
                var messageStr2 = AttractUserInput.Singleton.ExchangeMessageString(g_db.UIMessageTable.get_message((int)EUIMessageTableIndex.MESSAGE_DIALOG_AP_CONSUMED), numdata);
                common.SetOverWriteMainText(messageStr2);
                yield break;
            }

            // Input reopens only after any error dialog has been dismissed.
            if (currentcheck)
            {
                while (true)
                {
                    if (false == ErrorDlgManager.instance.IsRegisteredError())
                    {
                        break;
                    }
                    yield return null;
                }
            }


            //選択できるフラグON
            _selectable = true;

        }
    }
}
