/*
 * Queues battle dialogs and shows them one at a time through the common dialog of
 * UIMgr.BattleUIManager, oldest request first. A request is built from a message table id, which
 * supplies a label and an optional display time limit, and callers get back a handle that can only
 * ask the dialog to close. Each frame, Update drops the finished dialog, shows the next one and
 * erases it when its time runs out or a close was requested; the UI's end callback then marks it
 * finished. Display can be paused and resumed, and a static callback fires once the queue is
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


namespace BattleGameDlg {
	public static class DialogDataCreateDataCreater{
		public struct DialogDataCreateData{
			public int uiMessageTableLabel;
			public bool isHaveLimitDisplayTime;
			public float limitDiaplayTime;
			
			public DialogDataCreateData( int ssai_table_id , bool ai_Is_Limit , float ai_LimitTime ){
				uiMessageTableLabel = ssai_table_id;
				isHaveLimitDisplayTime = ai_Is_Limit;
				limitDiaplayTime = ai_LimitTime;
			}
		}
		
		/// <summary>
		/// Reads the label and display time for the id. A negative time means no limit; zero or
		/// more turns the limit on, so 0 closes the dialog on its first shown frame, and -1 keeps
		/// it until it is closed by other means.
		/// </summary>
		public static DialogDataCreateData Create( int ai_id ){
			int uiMessageTableLabel = g_db.BattleMessageDialogParam.get_displayDialogLabel( ai_id );
			
			float LimitTime = g_db.BattleMessageDialogParam.get_displayTime( ai_id );
			
			bool Is_Limit = false;
			if( 0 <= LimitTime ){
				Is_Limit = true;
			}
			
			DialogDataCreateData ret =
				new DialogDataCreateData( uiMessageTableLabel , Is_Limit , LimitTime );
			
			return ret;
		}
	}
	
    // ゲーム中ダイアログ管理.
    public class BattleGameDlgManager : TBsingletonMonoBehaviour<BattleGameDlgManager> {
        public delegate void Callback();

        /// <summary>
        /// Wraps a queued dialog so callers can only request an early close, not touch its timers
        /// or flags.
        /// </summary>
        public class ControlHundle {
            private DialogData _data;

            public ControlHundle(DialogData aa_data) {
                _data = aa_data;
            }

            public void DoFinishing() {
                _data.DoFinishing();
            }
        }

        /// <summary>
        /// One queued dialog. _isFinishing means the UI was told to erase it, and _isFinished means
        /// the UI's end callback has come back, after which the manager removes it.
        /// </summary>
        public class DialogData {
            private event Callback _startCallback = () => { };
            private event Callback _endCallback = () => { };

            public int uiMessageTableLabel { get { return _uiMessageTableLabel; } }
            public bool isHaveLimitDisplayTime { get { return _isHaveLimitDisplayTime; } }
            public float limitDiaplayTime { get { return _limitDiaplayTime; } }
            public long priority { get { return _priority; } }

            private int _uiMessageTableLabel;
            private bool _isHaveLimitDisplayTime;
            private float _limitDiaplayTime;
            private long _priority;

            /// <summary>
            /// _time runs every frame while the dialog is queued, but _displayTimeCount only runs
            /// while it is on screen, and only that count is checked against the limit.
            /// </summary>
            private float _time;
            private float _displayTimeCount;
            private bool _isFinishing;
            private bool _isFinished;

            private bool _isLimitOfDisplayTime;

            /// <summary>
            /// Set by DoFinishing and never cleared, so a close requested while the dialog is still
            /// waiting takes effect on the first frame it is shown.
            /// </summary>
            private bool _isFinishingReserved;

            public DialogData(DialogDataCreateDataCreater.DialogDataCreateData aa_createData, long a_priority, Callback a_startCallback = null, Callback aa_endCallback = null)
            {
                _uiMessageTableLabel = aa_createData.uiMessageTableLabel;
                _isHaveLimitDisplayTime = aa_createData.isHaveLimitDisplayTime;
                _limitDiaplayTime = aa_createData.limitDiaplayTime;
                _priority = a_priority;

                _time = 0;
                _displayTimeCount = 0;
                _isFinishing = false;
                _isFinished = false;

                _isLimitOfDisplayTime = false;

                _isFinishingReserved = false;

                _startCallback = a_startCallback;
                _endCallback = aa_endCallback;

                // The start callback runs when the dialog is queued, not when it is shown.
                if (_startCallback != null) {
                    _startCallback();
                }
            }

            public void Update(float a_deltaTime) {
                _time += a_deltaTime;
            }

            /// <summary>
            /// With a limit of 3.0 and a delta of 0.016, the count passes 3.0 on the 188th shown
            /// frame, and the flag stays set until Reset.
            /// </summary>
            public void UpdateIfCurrent(float a_deltaTime) {
                _displayTimeCount += a_deltaTime;

                if (_isHaveLimitDisplayTime) {
                    if (_displayTimeCount >= _limitDiaplayTime) {
                        _isLimitOfDisplayTime = true;
                    }
                }
            }

            /// <summary>
            /// Called before each showing so the time limit starts over. It leaves the close
            /// request as it is.
            /// </summary>
            public void Reset() {
                _time = 0;
                _displayTimeCount = 0;
                _isFinishing = false;
                _isFinished = false;
                _isLimitOfDisplayTime = false;
            }

            /// <summary>
            /// Passed to the UI as the end callback, so the manager removes this dialog on its next
            /// Update.
            /// </summary>
            public void SetFinished() {
                _isFinished = true;
                if (_endCallback != null) {
                    _endCallback();
                }
            }

            public bool IsFinished() {
                return _isFinished;
            }

            public void SetFinishing() {
                _isFinishing = true;
            }

            public bool IsFinishing() {
                return _isFinishing;
            }

            public bool IsHaveLimitDisplalyTime() {
                return _isHaveLimitDisplayTime;
            }

            public bool IsOverLimitDisplalyTime() {
                return _isLimitOfDisplayTime;
            }

            public void DoFinishing() {
                _isFinishingReserved = true;
            }

            public bool IsDoFinishing() {
                return _isFinishingReserved;
            }
        }

        public static BattleGameDlgManager CreateInstance() {
            GameObject obj = new GameObject("BattleGameDlgManager");
            return obj.AddComponent<BattleGameDlgManager>();
        }

        private bool _isladAsynch = false;
        public bool IsLoadAsynch { get { return _isladAsynch; } }

        /// <summary>
        /// Keeps only the singleton instance. A duplicate component destroys itself, and the live
        /// one sets up the queue with display turned on.
        /// </summary>
        void Awake() {
            if (this != TBsingletonMonoBehaviour<BattleGameDlgManager>.Instance)
            {
                Destroy(this);
            }
            else
            {
                _dialogs = new List<DialogData>();

                _isladAsynch = false;

                _currentDlg = null;
                _isDisplayed = true;
                _pausedDlg = null;
                _commonDlgEndCallback = null;
            }
		}

        /// <summary>
        /// IsLoadAsynch becomes true once Start has run.
        /// </summary>
        IEnumerator Start() {
            this._isladAsynch = true;

            yield break;
        }

        public ControlHundle SetDLG(int ai_messageTableID, Callback a_start = null, Callback aa_end = null) {
            DialogDataCreateDataCreater.DialogDataCreateData sendObj = DialogDataCreateDataCreater.Create(ai_messageTableID);
            return this.CreateDlg(sendObj, a_start, aa_end);
        }

        /// <summary>
        /// Each new dialog gets the next number, and smaller numbers are shown first. Dialogs
        /// created in order get 0, 1 and 2 and appear in that order.
        /// </summary>
        public ControlHundle CreateDlg(DialogDataCreateDataCreater.DialogDataCreateData a_createData, Callback a_start = null, Callback aa_end = null) {
            DialogData newDlg = new DialogData(a_createData, _incrementalPriority, a_start, aa_end);
            this._dialogs.Add(newDlg);
            this._incrementalPriority++;

            return new ControlHundle(newDlg);
        }

        /// <summary>
        /// Erases the dialog on screen and parks it in _pausedDlg, saving its flags from before it
        /// was forced to finish. While hidden, Update picks no new dialog.
        /// </summary>
        public void SetNotDisplay() {
            if (_isDisplayed) {
                _isDisplayed = false;
                if (_currentDlg != null) {
                    _prevIsFinished = _currentDlg.IsFinished();
                    _prevIsFinishing = _currentDlg.IsFinishing();

					UIMgr.BattleUIManager.Instance.EraseCommonDlg01();
                    _currentDlg.SetFinishing();
                    _pausedDlg = _currentDlg;
                    _currentDlg = null;

                    //テロ危険警報だけ出してるときは 矢印も出さなくていいとの事でこっちに移動
                    ArrowInfo.SetVisible(true);
                }
            }
        }

        /// <summary>
        /// Brings back the parked dialog. The saved flags show whether it was already closing or
        /// closed before the pause; if not, it goes back into the list to be shown again.
        /// </summary>
        public void SetDisplay() {
            if (!_isDisplayed) {
                _isDisplayed = true;
                if (_pausedDlg != null) {
                    _currentDlg = _pausedDlg;
                    _pausedDlg = null;

                    if (_currentDlg.IsFinishing()) {
                        if (_prevIsFinished) {
                            //なにもしない
                        }
                        else if (_prevIsFinishing) {
                            //なにもしない
                        }
                        else {
                            _commonDlgEndCallback = null;
                            _dialogs.Add(_currentDlg);
                        }
                    }
                    else if (_currentDlg.IsFinished()) {
                        if (_prevIsFinished) {
                            //なにもしない
                        }
                        else if (_prevIsFinishing) {
                            //なにもしない
                        }
                        else {
                            // A dialog that finished only because of the pause is shown again from
                            // a fresh display time.
                            _currentDlg.Reset();
                            _commonDlgEndCallback = _currentDlg.SetFinished;
							UIMgr.BattleUIManager.Instance.CreateCommonDialog01(_currentDlg.uiMessageTableLabel, _commonDlgEndCallback, false);
                            ArrowInfo.SetVisible(false);
                        }
                    }
                }
            }
        }

        void Update() {
            float deltaTime = Time.deltaTime;

            // The finished dialog is removed first, so the next one can be picked and shown in the
            // same frame.
            if (_currentDlg != null) {
                if (_currentDlg.IsFinished()) {
                    _dialogs.Remove(_currentDlg);

                    _currentDlg = null;

                    ArrowInfo.SetVisible(true);
                }
            }

            // Only runs while display is on. The chosen dialog stays in _dialogs while it is
            // current.
            if (_currentDlg == null) {
                if (_isDisplayed) {
                    DialogData data = this.SearchDisplayDialogData();

                    if (data != null) {
                        data.Reset();
                        _commonDlgEndCallback = data.SetFinished;
						UIMgr.BattleUIManager.Instance.CreateCommonDialog01(data.uiMessageTableLabel, _commonDlgEndCallback, false);

                        _currentDlg = data;
                        ArrowInfo.SetVisible(false);
                    }
                }
            }

            if (_currentDlg != null) {
                _currentDlg.UpdateIfCurrent(deltaTime);
                // Erases the dialog only once. The IsFinishing check stops the UI erase call from
                // repeating while the end callback is still pending.
                if (_currentDlg.IsHaveLimitDisplalyTime() && _currentDlg.IsOverLimitDisplalyTime()) {
                    if (!_currentDlg.IsFinishing()) {
						UIMgr.BattleUIManager.Instance.EraseCommonDlg01();
                        _currentDlg.SetFinishing();
                    }
                }

                // Handles a close requested through ControlHundle, with the same guard against
                // erasing twice.
                if (!_currentDlg.IsFinishing() && _currentDlg.IsDoFinishing()) {
					UIMgr.BattleUIManager.Instance.EraseCommonDlg01();
                    _currentDlg.SetFinishing();
                }
            }

            // Fires the subscribers once the queue is empty and nothing is on screen, then clears
            // them. Later SetEndCallBack calls wait for the next empty frame, and because the
            // starting empty handler is cleared the same way, the field is null after the first
            // empty frame.
            if (_currentDlg == null && _dialogs.Count == 0) {
                if (_endCallback != null) {
                    _endCallback();
                    _endCallback = null;
                }
            }

            // Every queued dialog, shown or waiting, advances its total time.
            _dialogs.ForEach(a => {
                a.Update(deltaTime);
            });
        }

        private DialogData SearchDisplayDialogData() {
            if (_dialogs.Count == 0) {
                return null;
            }

            // Sorts in ascending priority so the oldest request sits at index 0.
            _dialogs.Sort((left, right) => (int)(left.priority - right.priority));

            return _dialogs[0];
        }

        public void SetEndCallBack(Callback a_event) {
            _endCallback += a_event;
        }

        private List<DialogData> _dialogs;

        private long _incrementalPriority = 0;

        private DialogData _currentDlg;
        private bool _isDisplayed = true;

        private DialogData _pausedDlg = null;
        bool _prevIsFinished;
        bool _prevIsFinishing;

        private UIMgr.BattleUIManager.UI_CommonDlg_EndCallback _commonDlgEndCallback = null;

        /// <summary>
        /// Static, so it is shared by every manager instance and is not cleared when one is
        /// destroyed.
        /// </summary>
        private static event Callback _endCallback = () => { };
    }
}
