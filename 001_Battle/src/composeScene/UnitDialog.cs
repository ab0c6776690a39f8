/*
 * Drives a dialog through a status-based lifecycle, advancing one step per frame in Update:
 * resource setup, open animation, open (with Main called every frame), waiting to close, close
 * animation, and closed. Subclasses override LoadDialogResource, SetupResource, PostOpen, Main and
 * IsFinishedAnimation, while FrameIn, FrameOut and IsStopAnimation come from UnitLayoutBase. When
 * the close animation finishes, the status becomes CLOSE and the registered closed handler runs.
 */
using UnityEngine;
using System.Collections;

namespace composeScene
{
    public class UnitDialog : UnitLayoutBase
    {
        /// <summary>
        /// レイアウト作成ステータス
        /// </summary>
        [SerializeField]
        protected DialogStatus _dialogStatus;

        protected GameObject _current = null;
        protected override GameObject InstanceObject { get { return _current; } }

        /// <summary>
        /// アニメーター
        /// </summary>
        private Animator _animator;


        private DefaultHandler _onClosedHandler;

        /// <summary>
        /// NONE, LOAD_RESOURCE and CLOSE have no case, so a dialog in those states stays put until
        /// something else changes its status.
        /// </summary>
        void Update()
        {
            switch (_dialogStatus)
            {
                case DialogStatus.SETUP_RESOURCE:
                    SetupResource();
                    break;
                case DialogStatus.PLAY_OPEN_ANIMATION:
                    if (IsFinishedAnimation())
                    {
                        PostOpen();
                        _dialogStatus = DialogStatus.OPEN;
                    }
                    break;
                case DialogStatus.OPEN:
                    Main();
                    break;
                case DialogStatus.WAIT_PLAY_CLOSE_ANIMATION:
                    if (IsStopAnimation())
                    {
                        FrameOut();
                        _dialogStatus = DialogStatus.PLAY_CLOSE_ANIMATION;
                    }
                    break;
                case DialogStatus.PLAY_CLOSE_ANIMATION:
                    if (IsFinishedAnimation())
                    {
                        // The status becomes CLOSE before the handler runs, so IsClosed() already
                        // returns true inside the handler.
                        _dialogStatus = DialogStatus.CLOSE;
                        if (_onClosedHandler != null)
                            _onClosedHandler();
                    }
                    break;
            }
        }

        protected virtual IEnumerator LoadDialogResource()
        {
            // 読み込みが不要な場合、リソースの準備を通知する
            FinishedLoadResource();
            yield break;
        }

        protected void FinishedLoadResource()
        {
            // リソースの準備が完了したことを通知する
            _dialogStatus = DialogStatus.SETUP_RESOURCE;
        }

        /// <summary>
        /// Objectの設定を行う
        /// </summary>
        virtual protected void SetupResource()
        {
            // StopCoroutine with a string stops only a coroutine that was started by the same name
            // string. The base version then goes straight to CLOSE without opening the dialog.
            StopCoroutine("LoadDialogResource");

            _dialogStatus = DialogStatus.CLOSE;
        }

        virtual protected void PostOpen() { }

        /// <summary>
        /// 表示後の処理を記述する
        /// </summary>
        virtual protected void Main() { }

        public bool IsOpened()
        {
            return _dialogStatus == DialogStatus.OPEN;
        }

        public bool IsClosed()
        {
            return _dialogStatus == DialogStatus.CLOSE;
        }

        protected void SetAnimator(Animator animator)
        {
            _animator = animator;
            // Disables the animator as soon as it is assigned.
            _animator.enabled = false;
        }

        protected void PlayOpenAnimation(string animationName, int layerIndex = -1, float normalizedTime = 0.0f)
        {
            PlayOpenAnimation(Animator.StringToHash(animationName), layerIndex, normalizedTime);
        }

        protected void PlayOpenAnimation(int stateNameHash, int layerIndex = -1, float normalizedTime = 0.0f)
        {
            // Starts FrameIn and leaves completion to Update, which calls PostOpen and moves to
            // OPEN once IsFinishedAnimation returns true.
            FrameIn();
            _dialogStatus = DialogStatus.PLAY_OPEN_ANIMATION;
        }

        protected void PlayCloseAnimation(string animationName, int layerIndex = -1, float normalizedTime = 0.0f)
        {
            PlayCloseAnimation(Animator.StringToHash(animationName), layerIndex, normalizedTime);
        }

        protected void PlayCloseAnimation(int stateNameHash, int layerIndex = -1, float normalizedTime = 0.0f)
        {
            // Skips the waiting state and goes straight to PLAY_CLOSE_ANIMATION; Update then runs
            // the closed handler when the animation finishes.
            FrameOut();
            _dialogStatus = DialogStatus.PLAY_CLOSE_ANIMATION;
        }


        /// <summary>
        /// Default completion test, shared by the open and close steps; overriding it changes when
        /// both advance.
        /// </summary>
        protected virtual bool IsFinishedAnimation()
        {
            return IsStopAnimation();
        }

        [System.Serializable]
        protected enum DialogStatus
        {
            NONE = -1,
            LOAD_RESOURCE,
            SETUP_RESOURCE,
            PLAY_OPEN_ANIMATION,
            OPEN,
            WAIT_PLAY_CLOSE_ANIMATION,
            PLAY_CLOSE_ANIMATION,
            CLOSE,
        }

        public void SetClosedHandler(DefaultHandler onClosedHandler)
        {
            // Only one handler is kept, so setting another replaces the previous one; with null,
            // nothing runs on close.
            _onClosedHandler = onClosedHandler;
        }

    }
}
