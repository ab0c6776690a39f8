/*
 * Turns presses on a unit entry into a callback, fired either on click or after a long press.
 * SetCharaData supplies the ids that each touch reports to UnitComposeManager, and SetCallBack
 * stores the callback. SettingDetailCallClickType switches from hold mode to click mode. In hold
 * mode, OnPress starts a hold and Update runs actionHoldPress once every holdTimeInterbal seconds.
 * The callback fires when ElapsedCount runs down to zero.
 */
using UnityEngine;
using ComposeMgr;

namespace UnitDetail
{
    public class StartDetailControl : brivovio.TBmonoBehaviour
    {
        /// <summary>
        /// Callback with no arguments, run when a click or a completed long press is recognised.
        /// </summary>
        public delegate void CallBackMessage();
        public CallBackMessage callMess;

        protected bool _inputStart;
        protected int _regId;
        protected int _unitId;
        protected int _listType;
        protected bool _isDirectory;
        protected bool _isOpenDirectory;
        protected bool _detailInputClickFlg;

        public int RegId { get { return _regId; } }

        [SerializeField]
        private bool holdTime = false;

        [SerializeField]
        private bool isHold;
        public bool IsHold { get { return isHold; } private set { isHold = value; } }

        [SerializeField]
        private float holdTimeInterbal = 0.1f;
        /// <summary>
        /// Real time at which the next hold tick is due; realtimeSinceStartup is unaffected by
        /// Time.timeScale, so ticks keep their pace if the game is slowed or paused.
        /// </summary>
        private float StateHoldTime = 0.0f;   

        private void Start()
        {
            _inputStart = false;
        }
        /// <summary>
        /// Restores the countdown to its full five ticks and ends any hold in progress.
        /// </summary>
        public void Reset()
        {
            this.ElapsedCount = 5;
            this.IsHold = false;
        }
        /// <summary>
        /// Must run before touches count: while the unit id is 0 or negative, OnPress ignores every
        /// press.
        /// </summary>
        public void SetCharaData(int aRegId,int aUnitId,int lType = 0,bool isDir = false,bool isOpenDir = true)
        {
            _regId = aRegId;
            _unitId = aUnitId;
            _listType = lType;
            _isDirectory = isDir;
            _isOpenDirectory = isOpenDir;
        }

        /// <summary>
        /// Stores a new delegate wrapping the callback, or clears it on null; OnClick and
        /// actionHoldPress skip the call while callMess is null.
        /// </summary>
        public void SetCallBack(CallBackMessage cb)
        {
            if(cb != null)
            {
                callMess = new CallBackMessage(cb);
            }
            else
            {
                callMess = null;
            }
        }

        /// <summary>
        /// Click mode: OnPress then returns early so no hold starts, and OnClick fires the callback
        /// instead.
        /// </summary>
        public void SettingDetailCallClickType()
        {
            _detailInputClickFlg = true;
        }
        void OnPress(bool isPressed)
        {
            if(_unitId <= 0)
            {
                return;
            }
            //ClickTypeの時は、長押しの処理を呼ばない
            if (_detailInputClickFlg)
            {
                return;
            }
            //キャラクタ選択に渡す内容
            if(isPressed)
            {
                TBsingletonMonoBehaviour<UnitComposeManager>.Instance.SetCurrentTouch(_regId,_unitId,_listType,_isDirectory,_isOpenDirectory);                
            }

            // Any change between pressed and released restarts the countdown at five, so every
            // hold needs its full run of ticks.
            if(isPressed != this.IsHold)
            {
                this.ElapsedCount = 5;
            }

            // While the object named Win_Dialog_002 is active, the touch is still recorded above
            // but no hold starts.
            GameObject obj = GameObject.Find("Win_Dialog_002");
            if(obj && obj.activeSelf)
            {
                return;
            }

            this.IsHold = isPressed;
            // The first tick is due one interval from now; with the default 0.1 s and five counts,
            // the callback fires about 0.5 s into the hold.
            this.StateHoldTime = Time.realtimeSinceStartup + holdTimeInterbal;
            // With holdTime set, one tick is spent at once, so the callback comes one interval
            // sooner (about 0.4 s with the defaults).
            if (isPressed && this.holdTime)
            {
                this.actionHoldPress();
            }
        }

        /// <summary>
        /// Any drag ends the hold, so dragging across the entry never fires the callback.
        /// </summary>
        void OnDrag(Vector2 drag)
        {
            this.IsHold = false;
        }

        void OnClick()
        {
            if(_detailInputClickFlg == false)
            {
                return;
            }
            //キャラクタ選択に渡す内容
            TBsingletonMonoBehaviour<UnitComposeManager>.Instance.SetCurrentTouch(_regId,_unitId,_listType,_isDirectory,_isOpenDirectory);

            // Fires at once unless the unit id is 0, the AttractUserInput singleton reports
            // IsInput, or no callback is set.
            if(_unitId != 0 
               && !AttractInput.AttractUserInput.Singleton.IsInput 
               && callMess != null)
            {
                ElapsedCount = 3;
                this.IsHold = false;
                callMess();
            }
        }

        private void Update()
        {
            if (this.IsHold && this.StateHoldTime < Time.realtimeSinceStartup)
            {
                this.StateHoldTime = Time.realtimeSinceStartup + holdTimeInterbal;
                actionHoldPress();
            }
        }

        /// <summary>
        /// Counts one tick down. On reaching zero it restores five and ends the hold so Update
        /// stops ticking, then calls back unless IsInput is set. Example: starting from 5, the
        /// fifth tick reaches 0 and fires.
        /// </summary>
        private void actionHoldPress()
        {
            if(ElapsedCount > 0)
            {
                ElapsedCount--;
                if (ElapsedCount <= 0)
                {
                    ElapsedCount = 5;
                    this.IsHold = false;
                    if (!AttractInput.AttractUserInput.Singleton.IsInput 
                        && callMess != null)
                    {
                        callMess();
                    }
                }
            }
        }
        [SerializeField]
        private int ElapsedCount = 5;
    }
}
