/*
 * Runs an option menu screen as a per-frame state machine. Start sets INIT and starts the
 * Initialize coroutine. Update then waits for the network to be idle, posts the request, fades in,
 * and runs Main every frame. Once _loadEnd turns true, it does a one-time setup. A subclass leaves
 * by calling StartFadeOut. FADE_OUT polls the TweenAlpha components in _tweenList, and FINALIZE
 * calls Finish and then destroys this component. _objList is indexed in step with guiDepths, so it
 * needs at least guiDepths.Length entries.
 */
namespace OptionMenu
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UI.Common;

    public abstract class OptionMenu_Base : MonoBehaviour
    {
        protected enum STATE_PHASE
        {
            NONE = -1,
            INIT = 0,
            REQUEST = 1,
            WAIT = 2,
            FADE_IN = 3,
            MAIN = 4,
            FADE_OUT = 5,
            FINALIZE = 6,
        }

        protected bool _networkRequest;             //! 通信中かどうか
        /// <summary>
        /// The base class only resets and reads this flag; the one-time setup in MAIN waits until
        /// something sets it to true.
        /// </summary>
        protected bool _loadEnd;                    //! 外部ロードが終了したか
        protected bool _initEnd;                    //! 初期化が終了したか
        /// <summary>
        /// The base class never creates this list, so it must be assigned before FADE_OUT is
        /// reached or AllPlayReverseObject is called.
        /// </summary>
        protected List<GameObject> _tweenList;      //! 終了時にまとめてTweenするオブジェクトリスト
        protected GameObject[] _objList;
        public int modeflg;
        public OptionMenuManager ui_mgr;            //! the scene's manager (set by OptionMenuManager.NextLayout)

        /// <summary>状態管理</summary>
        [SerializeField]
        protected STATE_PHASE _statePhase= STATE_PHASE.NONE;

        /// <summary>メイン処理</summary>
        protected abstract void Main();


        /// <summary>
        /// Finish and AllPlayReverseObject use this array's Length as the number of _objList slots
        /// to visit.
        /// </summary>
        public virtual int[] guiDepths {
            get {
                return null;
            }
        }

        /// <summary>
        /// コンポーネントが生成されたら
        /// </summary>
        private void Start()
        {
            _loadEnd = false;
            _initEnd = false;
            _statePhase = STATE_PHASE.INIT;

            //Initialize関数呼びます.
            StartCoroutine("Initialize");
        }

        /// <summary>
        /// 描画毎処理
        /// </summary>
        protected virtual void Update()
        {
            // With only the base hooks, the phases advance one per frame: INIT→WAIT on frame 1 if
            // the network is idle, WAIT→FADE_IN on frame 2, FADE_IN→MAIN with PostFadeIn on frame
            // 3, and Main first runs on frame 4.
            switch (_statePhase)
            {
                case STATE_PHASE.INIT:
                    // Stays in INIT, checking again each frame, until no network operation is
                    // running; PostRequest is called only once, on the frame that leaves INIT.
                    if (NetworkManager.instance.IsRunning()==false)
                    {
                        PostRequest();
                        _statePhase = STATE_PHASE.WAIT;
                    }
                    break;
                case STATE_PHASE.WAIT:
                    // Called on every frame spent in WAIT, so an override that does not change the
                    // phase gets called again on the next frame.
                    StartFadeIn();
                    break;
                case STATE_PHASE.FADE_IN:
                    if (IsFinishedFadeIn())
                    {
                        PostFadeIn();
                        _statePhase = STATE_PHASE.MAIN;
                    }
                    break;
                case STATE_PHASE.MAIN:
                    // The _initEnd guard makes this block run once per instance, on the first MAIN
                    // frame after loading ends, while Main still runs every frame before and after
                    // it.
                    if (_loadEnd == true && _initEnd == false)
                    {
                        _initEnd = true;
                        AttractInput.AttractUserInput.Singleton.IsInput = false;
                        UIToolCommon.ShopMoveEnavle(true);
                        SetupReturenButton();

                        UnityEngine.GameObject exam = UnityEngine.GameObject.Find("MainMenu_Window");
                        // The MainMenu_Window object may be absent; its MenuControl is notified
                        // only when the object is found.
                        if (exam)
                        {
                            exam.GetComponentInChildren<MenuControl>().InitializeEnd();
                        }
                        InitEnd();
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
                    // Destroy removes only this component, not its GameObject, so Finish is what
                    // removes the child objects in _objList.
                    Finish();
                    Destroy(this);
                    break;
            }
        }

        /// <summary>
        /// 初期化終了
        /// </summary>
        protected virtual void InitEnd()
        {
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <returns>コルーチンのイテレータ</returns>
        protected virtual IEnumerator Initialize()
        {
            return null;
        }

        /// <summary>
        /// 通信リクエストのPOST処理
        /// </summary>
        protected virtual void PostRequest()
        {
        }

        /// <summary>
        /// フェードイン開始後の処理
        /// </summary>
        protected virtual void PostFadeIn()
        {
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public virtual void Finish()
        {
            // Visits guiDepths.Length slots of _objList and skips empty ones.
            for (int i = 0; i < guiDepths.Length; i++)
            {
                if (_objList[i] != null)
                {
                    Destroy(_objList[i]);
                }
            }
        }

        /// <summary>
        /// フェードイン開始
        /// </summary>
        protected virtual void StartFadeIn()
        {
            _statePhase = STATE_PHASE.FADE_IN;
        }

        /// <summary>
        /// フェードアウト開始
        /// </summary>
        protected virtual void StartFadeOut()
        {
            _statePhase = STATE_PHASE.FADE_OUT;
        }

        /// <summary>
        /// フェードイン終了待ち
        /// </summary>
        /// <returns>true:完了</returns>
        protected virtual bool IsFinishedFadeIn()
        {
            return true;
        }

        /// <summary>
        /// フェードアウト終了待ち
        /// </summary>
        /// <returns>true:完了</returns>
        protected virtual bool IsFinishedFadeOut()
        {
            bool ret = true;
            // Fade-out counts as finished once no object in the list has an enabled TweenAlpha;
            // objects with no TweenAlpha never hold it back, and an empty list finishes at once.
            for (int i = 0; i < _tweenList.Count; i++)
            {
                var item = _tweenList[i].GetComponent<TweenAlpha>();
                if ((item != null) && item.enabled)
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// アンドロイド戻るキー
        /// </summary>
        protected virtual void OnClick_AndroidBackKey()
        {
        }

        /// <summary>
        ///	ボタンイベント、戻る
        /// </summary>
        /// <callfrom>UI
        /// </callfrom>
        /// <caller>OnClickReturn
        /// </caller> 
        /// <remarks>このメソッドはUIから使用（子クラスから使用を推奨）</remarks>
        protected virtual void OnClickReturn() { }


        /// <summary>
        /// 戻りボタンのセットアップ
        /// </summary>
        protected virtual void SetupReturenButton()
        {
            // UIButtonMessage送信先設定
            UIButtonMessage returnButton = GameObject.Find("FrontPanel/Main_BackBtn").GetComponent<UIButtonMessage>();
            returnButton.target = gameObject;
            returnButton.functionName = "OnClickReturn";

        }

        protected void PlayForward(GameObject obj)
        {
            // Each tween type found is enabled and started, and missing ones are skipped; enabling
            // the TweenAlpha matters because its enabled flag is what IsFinishedFadeOut polls.
            var tweenAlpha = obj.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.enabled = true;
                tweenAlpha.PlayForward();
            }
            var tweenScale = obj.GetComponent<TweenScale>();
            if (tweenScale != null)
            {
                tweenScale.enabled = true;
                tweenScale.PlayForward();
            }
            var tweenPosition = obj.GetComponent<TweenPosition>();
            if (tweenPosition != null)
            {
                tweenPosition.enabled = true;
                tweenPosition.PlayForward();
            }
        }

        protected void PlayBack(GameObject obj)
        {
            // Same as PlayForward but runs each present tween in reverse, which is how objects are
            // faded back out.
            var tweenAlpha = obj.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.enabled = true;
                tweenAlpha.PlayReverse();
            }
            var tweenScale = obj.GetComponent<TweenScale>();
            if (tweenScale != null)
            {
                tweenScale.enabled = true;
                tweenScale.PlayReverse();
            }
            var tweenPosition = obj.GetComponent<TweenPosition>();
            if (tweenPosition != null)
            {
                tweenPosition.enabled = true;
                tweenPosition.PlayReverse();
            }
        }

        public bool IsStopAnimation(TweenPosition tween)
        {
            if (tween.enabled == true)
            {
                return false;
            }
            for (int i = 0; i < _tweenList.Count; i++)
            {
                if (tween.enabled == true)
                {
                    return false;
                }
            }
            return true;
        }

        protected void AllPlayReverseObject()
        {
            // Reverses every non-null object and adds it to _tweenList, so the next FADE_OUT waits
            // for their alpha tweens; calling this twice adds the objects again.
            for (int i = 0; i < guiDepths.Length; i++)
            {
                if (_objList[i] != null)
                {
                    PlayBack(_objList[i]);
                    _tweenList.Add(_objList[i]);
                }
            }
        }

        protected static void UpdateNumberSprite(GameObject[] objList, int[] dataList, string name, string format = "D02")
        {
            // Each object must carry a UISprite. With dataList {5, 12}, name "num_" and format
            // D02, three objects become "num_05", "num_12" and hidden.
            for (int i = 0; i < objList.Length; i++)
            {
                var number = objList[i].GetComponent<UISprite>();

                if (i < dataList.Length)
                {
                    number.gameObject.SetActive(true);
                    number.spriteName = name + dataList[i].ToString(format);
                }
                else
                {
                    // An empty dataList still shows the first object as zero, for example
                    // "num_00", and hides all the others.
                    if (i == 0 && dataList.Length == 0)
                    {
                        int val = 0;
                        number.gameObject.SetActive(true);
                        number.spriteName = name + val.ToString(format);
                    }
                    else
                    {
                        number.gameObject.SetActive(false);
                    }
                }
            }
        }

        protected virtual void SetNavikoMessage()
        {}
    }
}
