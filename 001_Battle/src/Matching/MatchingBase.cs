/*
 * Runs one screen's lifecycle as a per-frame state machine. Start runs the subclass Initialize
 * coroutine and only then sets INIT, so Update does nothing before that. Update then moves INIT to
 * WAIT to FADE_IN to MAIN, calling Main every frame while in MAIN. After something calls
 * StartFadeOut, FADE_OUT waits until no object in _tweenList has an enabled TweenAlpha. FINALIZE
 * then calls Finish and removes the component. Subclasses supply ScreenID and _objList; the two
 * are indexed together by Finish and AllPlayReverseObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Matching
{
	public abstract class MatchingBase : MonoBehaviour {
		protected bool _networkRequest = false;
		/// <summary>
		/// _loadEnd and _initEnd are cleared in Start. In MAIN, the first frame with _loadEnd true
		/// and _initEnd false sets up the return button, so that setup runs at most once per Start.
		/// </summary>
		protected bool _loadEnd = false;
		protected bool _initEnd = false;

		protected List<GameObject> _tweenList;
		protected GameObject[] _objList;

		/// <summary>
		/// Copied from the manager's ExitRoomReceived flag in Start, after which the manager's flag
		/// is cleared, so only one screen sees each exit-room notice.
		/// </summary>
		protected bool _RecieveExitRoom;

		protected enum STATE_PHASE
		{
			NONE = -1,
			INIT,
			REQUEST,
			WAIT,
			FADE_IN,
			MAIN,
			FADE_OUT,
			FINALIZE,
		}

		protected enum TIMEOUT_PHASE
		{
			NONE = -1,
			READY,
			START,
		}

		[SerializeField]
		protected STATE_PHASE _statePhase = STATE_PHASE.NONE;

		protected TIMEOUT_PHASE _RPC_TimeOut = TIMEOUT_PHASE.NONE;

		virtual public int[] ScreenID
		{
			get{
				return null;
			}
		}

		private IEnumerator Start () {
			_loadEnd = false;
			_initEnd = false;
            _RPC_TimeOut = TIMEOUT_PHASE.NONE;
			AttractInput.AttractUserInput.Singleton.Load();
			// Waits for the subclass's Initialize coroutine to finish before entering INIT; until
			// then _statePhase stays NONE and Update falls to default.
			yield return StartCoroutine("Initialize");
			_statePhase = STATE_PHASE.INIT;
			_RecieveExitRoom = TBsingletonMonoBehaviour<MatchingManager>.Instance.ExitRoomReceived;
			TBsingletonMonoBehaviour<MatchingManager>.Instance.ExitRoomReceived = false;
		}

		private void Update () {
			switch (_statePhase)
			{
			case STATE_PHASE.INIT:
                // The request is posted only when the network manager reports nothing running, so
                // INIT is retried on each frame until it is idle.
                if (!NetworkManager.instance.IsRunning()) 
                {
					PostRequest();
					_statePhase = STATE_PHASE.WAIT;
				}
				break;
			case STATE_PHASE.WAIT:
				// The default StartFadeIn moves straight to FADE_IN; an override that does not
				// change _statePhase is called again on every frame.
				StartFadeIn();
				break;
			case STATE_PHASE.FADE_IN:
				if (IsFinishedFadeIn())
				{
					// The phase is set before PostFadeIn, so a phase change made inside PostFadeIn
					// is not overwritten.
					_statePhase = STATE_PHASE.MAIN;
					PostFadeIn();
					AttractInput.AttractUserInput.Singleton.StopLoading();
				}
				break;
			case STATE_PHASE.MAIN:
				if(_loadEnd && !_initEnd){
					_initEnd = true;
					AttractInput.AttractUserInput.Singleton.isAlofLoad = false;
					SetupReturenButton();
				}
				Main();
				break;
			case STATE_PHASE.FADE_OUT:
				if (IsFinishedFadeOut())
				{
					_statePhase = STATE_PHASE.FINALIZE;
				}
				break;
			case STATE_PHASE.FINALIZE:
				Finish();
				// Destroys only this component, not its game object.
				Destroy(this);
				break;
			default:
				break;
			}
		}

		protected virtual IEnumerator Initialize()
		{
			return null;
		}

		protected virtual void PostRequest()
		{}

		protected virtual void PostFadeIn()
		{}

		protected abstract void Main();

		public virtual void Finish()
		{
			// Indexes _objList for every ScreenID entry, so _objList must be at least as long as
			// ScreenID.
			for (int i = 0; i < ScreenID.Length; i++)
			{
				Destroy(_objList[i]);
			}
		}

		protected virtual void StartFadeIn()
		{
			_statePhase = STATE_PHASE.FADE_IN;
		}

		protected virtual void StartFadeOut()
		{
			_statePhase = STATE_PHASE.FADE_OUT;
		}

		protected virtual bool IsFinishedFadeIn()
		{
			return true;
		}

		protected virtual bool IsFinishedFadeOut()
		{
			bool ret = true;
			// Any listed object whose TweenAlpha is still enabled counts as still fading; an empty
			// list finishes at once.
			for (int i = 0; i < _tweenList.Count; i++)
			{
				//プレフェブの生成の仕方を変えたのでいつまでもTweenがあるのでtweenリストでまとめてコンポネントを引っ張る
				TweenAlpha alpha = _tweenList[i].GetComponent<TweenAlpha>();
				if (alpha != null && alpha.enabled)
				{
					ret = false;
					break;
				}
			}
			return ret;
		}

		protected virtual void OnClickReturn()
		{}

		protected virtual void SetupReturenButton()
		{
            var btn = GameObject.Find("FrontPanel/Main_BackBtn");
			UIButtonMessage message = btn.GetComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "OnClickReturn";

			// イベントブロックがかかっていたら解除
			UIImageButton button = btn.GetComponent<UIImageButton>();
			if ( button ) {
				button.isActiveInputBlockEvent = true;
			}
		}

		/// <summary>
		/// Reverses whichever of the alpha, scale and position tweens the object has and skips any
		/// that are absent.
		/// </summary>
		protected void PlayBack(GameObject obj)
		{
			TweenAlpha alpha = obj.GetComponent<TweenAlpha>();
			if (alpha != null)
			{
				alpha.PlayReverse();
			}

			TweenScale scale = obj.GetComponent<TweenScale>();
			if (scale != null)
			{
				scale.PlayReverse();
			}

			TweenPosition position = obj.GetComponent<TweenPosition>();
			if (position != null)
			{
				position.PlayReverse();
			}
		}

		public void AllPlayReverseObject()
		{
			for (int i = 0; i < ScreenID.Length; i++)
			{
				if (_objList[i] != null)
				{
					PlayBack(_objList[i]);
					// Queued so IsFinishedFadeOut waits on its alpha; calling this twice adds the
					// same object twice.
					_tweenList.Add(_objList[i]);
				}
			}
		}

		public virtual void BackToMatchingTop(int error_code)
		{
		}

        public virtual void RPC_TimeOutEvent ()
        {

        }

    }
}
