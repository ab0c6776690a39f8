/*
 * Builds map-edit dialogs and drives their open and close animations through a small phase
 * machine. CreateDialog finds or instantiates the dialog's UI object and attaches the concrete
 * subclass for the requested DialogType. Unity then runs the Start coroutine, which creates the
 * buttons, runs the subclass Setup and registers the tween animations. Open and Close start
 * forward or reverse tweens, and Update advances the phase once a tween stops, firing the open or
 * close callback. Touches enter through ConfirmHitButton, and button clicks come back as the
 * button's array index, which is forwarded with the dialog itself to the registered click
 * callbacks.
 */
using System.Collections;
using Battle;
using UnityEngine;

namespace PvP.MapEdit
{
    /// <summary>
    /// ダイアログベース
    /// </summary>
    /// <remarks>
    /// 各ダイアログはこのベースのダイアログを場合に継承して使用する。
    /// </remarks>
    public abstract class DialogBase : UIBehaviour
    {
        // クリックコールバック関数
        public delegate void OnClickMethod(DialogBase dialog, int id);

        // クローズコールバック関数
        public delegate void OnCloseMethod();

        // =====================================================================
        /// <summary>
        /// フェーズ
        /// </summary>
        [System.Serializable]
        protected enum Phase
        {
            /// <summary>
            /// Open starts only from NONE or CLOSE, and Close only from OPEN. The two animation
            /// phases are left only when Update sees the tween has stopped, so Open or Close calls
            /// made during an animation are ignored.
            /// </summary>
            NONE,               // 無し
            CLOSE,              // クローズ
            OPEN_ANIMATION,     // オープンアニメーション中
            OPEN,               // オープン
            CLOSE_ANIMATION,    // クローズアニメーション中
        }

        // =====================================================================

        // ダイアログ用UIのプレハブパス
        private const string PREFAB_NAME = "Win_MapEditMenuDialog";

        /// <summary>
        /// 呼びだし側
        /// </summary>
        protected DialogManager _manager;

        /// <summary>
        /// ダイアログ種別
        /// </summary>
        [SerializeField]
        private DialogType _type;

        /// <summary>
        /// 現在のフェーズ
        /// </summary>
        /// <remarks>
        /// ダイアログの各要素の状態を保持する為
        /// </remarks>
        [SerializeField]
        private Phase _phase = Phase.NONE;

        /// <summary>
        /// アニメーション管理クラス
        /// </summary>
        private Common.TweenController _tween;

        /// <summary>
        /// ダイアログクラス削除時に呼ばれるコールバック
        /// </summary>
        private OnCloseMethod _closeCallback;

        /// <summary>
        /// ダイアログ更新フラグ
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// ダイアログ型クリック用のコールバック関数
        /// </summary>
        private event OnClickMethod _clickCallback = null;

        /// <summary>
        /// ダイアログボタン配列
        /// </summary>
        private DialogButton[] _buttons;

        /// <summary>
        /// ダイアログオープン後のコールバック用コールバック
        /// </summary>
        private System.Action _openCallback;
        // 派生物で生成する
        protected abstract IEnumerator Setup();
        protected DialogBase()
        {
        }

        /// <summary>
        /// ダイアログ作成
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="man"></param>
        /// <returns></returns>
        public static DialogBase CreateDialog(GameObject parent, DialogManager man, DialogType type)
        {
            //-------------------
            // プレハブ取得処理
            //-------------------
            int dlgtype = (int)type;

            // The prefab name is PREFAB_NAME followed by the enum value padded to two digits, so a
            // type whose value is 3 looks for a child named Win_MapEditMenuDialog03 under parent.
            string name = string.Format("{0}{1:00}", PREFAB_NAME, dlgtype);
            GameObject objUI = Battle.BattleBehaviour.SearchObject(parent, name);

            // コモンクラスを追加する
            DialogBase dialog = null;
          
            // The three common types replace the searched object with a fresh instance from
            // Resources. COMMON_SINGLE and COMMON_DOUBLE share one prefab but attach different
            // classes. MENU and PLATOON_SELECT attach their class to the object found under
            // parent, and any other type leaves dialog null.
            switch (type)
            {
                case DialogType.COMMON_NONE:
                    objUI = LoadObjectFromResources("2D/Prefabs/Win_Dialog_001");
                    dialog = objUI.AddComponent<DialogCommon>();
                    break;
                case DialogType.COMMON_SINGLE:
                    objUI = LoadObjectFromResources("2D/Prefabs/Win_Dialog_002");
                    dialog = objUI.AddComponent<DialogCommonSingle>();
                    break;
                case DialogType.COMMON_DOUBLE:
                    objUI = LoadObjectFromResources("2D/Prefabs/Win_Dialog_002");
                    dialog = objUI.AddComponent<DialogCommonDouble>();
                    break;
                case DialogType.MENU:
                    dialog = objUI.AddComponent<DialogMenu>();
                    break;
                case DialogType.PLATOON_SELECT:
                    dialog = objUI.AddComponent<DialogPlatoonSelect>();
                    break;
                default:
                    break;
            }
            // For an unhandled type no fields are set and null is returned; the manager and type
            // are stored only on a created dialog.
            if (dialog != null)
            {
                dialog._manager = man;
                dialog._type = type;
            }
            return dialog;
        }


        /// <summary>
        /// Instantiates the prefab at path and reparents it under the object found at
        /// 2DUI/dlgPanel. It resets local position to zero and scale to one, so the dialog sits at
        /// the panel's origin at unit size.
        /// </summary>
        private static GameObject LoadObjectFromResources(string path)
        {
            GameObject blankPanel = GameObject.Find("2DUI/dlgPanel");
            GameObject parent = (GameObject.Instantiate(Resources.Load<GameObject>(path)) as GameObject);
            parent.transform.parent = blankPanel.transform;
            parent.transform.localPosition = Vector3.zero;
            parent.transform.localScale = Vector3.one;
            // The instance is activated so that Unity runs the Start coroutine of the component
            // CreateDialog adds next.
            parent.SetActive(true);
            return parent;
        }
        /// <summary>
        /// ダイアログのアニメーションの数字+1
        /// </summary>
        /// <value>The tween max.</value>
        protected virtual int GetTweenMax
        {
            get
            {
                // Passed to TweenController.RegisterTweenAnimations in Start; subclasses override
                // it, for example DialogCommon returns 0.
                return 1;
            }
        }

        /// <summary>
        /// ダイアログボタン作成用パラメータ
        /// </summary>
        /// <value>The button datas.</value>
        protected virtual DIALOG_BUTTON_DATA[] GetButtonDatas
        {
            get
            {
                // Null means the dialog has no buttons: SetupButtons then leaves _buttons null and
                // GetButtonCount returns 0.
                return null;
            }
        }
        /// <summary>
        /// ボタンの数を返す
        /// </summary>
        /// <value>The button count.</value>
        protected int GetButtonCount
        {
            get
            {
                // 個数を返すので配列数が取れなければ０ 取れたらlengthを返す
                return _buttons == null ? 0 : _buttons.Length;
            }
        }

        /// <summary>
        /// Use this for initialization
        /// </summary>
        private IEnumerator Start()
        {
            // ボタンを作成
            yield return StartCoroutine(this.SetupButtons());

            // 初期化
            yield return StartCoroutine(this.Setup());

            // This runs only after both SetupButtons and the subclass Setup have finished, because
            // each is awaited with yield return, so the font pass sees the buttons and subclass
            // content.
            UIBehaviour.AttachFont(this.gameObject);

            // アニメーション管理クラス取得
            
            _tween = this.gameObject.AddComponent<Common.TweenController>();
            // _tween is created only here, at the end of Start. Open, Close and the animation
            // branches of Update dereference it, so they must not run before Start has finished.
            _tween.RegisterTweenAnimations(this.gameObject, GetTweenMax, false, true);

            // The inherited initialized flag is set last, once buttons, setup and tweens are all
            // ready.
            initialized = true;
        }

        /// <summary>
        /// ダイアログのボタン作成
        /// </summary>
        private IEnumerator SetupButtons()
        {
            // ボタンのパラメータが無ければ何もしない
            if(GetButtonDatas == null)
            {
                // With no button data, _buttons stays null, so the handle-based button helpers
                // must not be called on such a dialog.
                yield break;
            }

            // ボタン数を保持する
            int buttonCount = GetButtonDatas.Length;

            // The array index doubles as the button's handle: it is passed to CreateObject,
            // returns as the id in OnClickButton, and is the handle that SetButtonText and the
            // other helpers accept.
            _buttons = new DialogButton[buttonCount];

            for(int i = 0; i < buttonCount; i++)
            {
                DialogButton button = DialogButton.CreateObject(this.gameObject, i, ref GetButtonDatas[i]);
                // A button sets initialized only at the end of its own Start coroutine, so this
                // loop yields frame by frame until that has run. Each button is therefore fully
                // set up before it gets a click callback and is stored.
                while (!button.initialized) {
                    yield return null;
                }
                
                // ボタンのクリック処理をそろえる
                button.RegisterClickCallback(OnClickButton);

                // ボタンの配列を保持する
                _buttons[i] = button;
            }
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        protected virtual void Update()
        {
            // Only the two animation phases do work here. Each waits for the tween to report it
            // has stopped before changing phase.
            switch (_phase)
            {
                case Phase.OPEN_ANIMATION:
                    if (_tween.IsStopAnimation())
                    {
                        // Input is enabled before the phase becomes OPEN and before the callback
                        // runs, so the open callback already sees IsActive() as true.
                        _isActive = true;
                        _phase = Phase.OPEN;
                        if (_openCallback != null) {
                            _openCallback();
                        }
                    }
                    break;
                case Phase.CLOSE_ANIMATION:
                    if (_tween.IsStopAnimation())
                    {
                        // The close callback runs while the object is still visible and before the
                        // phase becomes CLOSE, so inside it IsClosed() is still false.
                        if(_closeCallback != null)
                        {
                            _closeCallback();
                        }
                        // Deactivating the GameObject also stops Unity from calling Update on it,
                        // which is why Open reactivates it before starting the next animation.
                        SetVisibility(false);
                        _phase = Phase.CLOSE;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// オープン
        /// </summary>
        public virtual void Open(System.Action callback)
        {
            // Calls made while opening, open or closing are ignored, including their callback
            // argument. Open clears the close callbacks after storing the open callback, so close
            // callbacks must be registered after Open or they are discarded.
            if (_phase == Phase.NONE || _phase == Phase.CLOSE)
            {
                SetVisibility(true);
                // SetVisibility comes first so the object is active and Update can watch the
                // forward tween.
                _tween.PlayFoward(false);
                _phase = Phase.OPEN_ANIMATION;
                // オープン後のコールバックを設置
                _openCallback = callback;
                // いままで登録されていたクローズ時のコールバックを全て忘れる
                ClearCloseCallback();
            }
        }

        /// <summary>
        /// クローズ
        /// </summary>
        public virtual void Close()
        {
            if(_phase == Phase.OPEN)
            {
                // Input is disabled at once, so ConfirmHitButton rejects touches while the reverse
                // animation plays. It stays disabled until Update finishes a later open animation
                // or SetActive(true) is called.
                SetActive(false);
                _tween.PlayReverse(false);
                _phase = Phase.CLOSE_ANIMATION;
            }
        }

        /// <summary>
        /// Base cancel behaves exactly like Close and has the same phase rule: it does nothing
        /// unless the dialog is OPEN.
        /// </summary>
        public virtual void Cancel()
        {
            Close();
        }
        
        /// <summary>
        /// 文字を指定して設定
        /// </summary>
        /// <param name="textId"></param>
        public virtual void SetupDialog(int textId)
        {
            // One id keys both lookups: the header comes from UIMessageTable.get_header and the
            // message body from get_message for the same textId.
            SetHeaderText(textId);
            SetMessageText(textId);
        }

        /// <summary>
        /// ヘッダー用テキスト設定
        /// </summary>
        /// <param name="id"></param>
        public void SetHeaderText(int id)
        {
            SetHeaderText(g_db.UIMessageTable.get_header(id));
        }

        /// <summary>
        /// ヘッダー用テキスト設定
        /// </summary>
        /// <param name="id"></param>
        public virtual void SetHeaderText(string text)
        {
            // The child named Label_DialogHeader is looked up on every call rather than cached,
            // and it must exist and carry a UILabel. SetMessageText does the same with
            // Label_Text_001.
            GameObject obj = Battle.BattleBehaviour.SearchObject(this.gameObject, "Label_DialogHeader");
            UILabel label = obj.GetComponent<UILabel>(); 
            label.text = text;
        }

        /// <summary>
        /// メッセージテキスト設定
        /// </summary>
        /// <param name="id"></param>
        public void SetMessageText(int id)
        {
            SetMessageText(g_db.UIMessageTable.get_message(id));
        }

        /// <summary>
        /// メッセージテキスト設定
        /// </summary>
        /// <param name="id"></param>
        public virtual void SetMessageText(string path)
        {
            GameObject obj = Battle.BattleBehaviour.SearchObject(this.gameObject, "Label_Text_001");
            UILabel label = obj.GetComponent<UILabel>(); 
            label.text = path;
        }

        /// <summary>
        /// ボタンの文字を設定
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="stringId"></param>
        protected void SetButtonText(int handle, string text)
        {
            // handle is the index assigned in SetupButtons, from 0 to GetButtonCount - 1. Any
            // other value, or a dialog without button data, fails the array access in this and the
            // following helpers.
            _buttons[handle].SetButtonText(text);
        }

        /// <summary>
        /// ボタンの有効化・無効化
        /// </summary>
        protected void SetButtonEnabled(int handle, bool enabled)
        {
            _buttons[handle].SetEnabled(enabled);
        }

        /// <summary>
        /// ボタンの有効/無効状態
        /// </summary>
        /// <returns><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</returns>
        protected bool IsButtonEnabled(int handle)
        {
            return _buttons[handle].IsEnabled();
        }

        /// <summary>
        /// ボタンの表示・非表示
        /// </summary>
        protected void SetButtonVisibility(int handle, bool visibility)
        {
            _buttons[handle].SetVisibility(visibility);
        }
        

        /// <summary>
        /// ボタンのトグル切り替え
        /// </summary>
        protected void SetButtonToggle(int handle, int index)
        {
            // This has an effect only when the button at handle is a DialogSwitchButton; a plain
            // DialogButton ignores it, and GetButtonToggleIndex then returns -1.
            _buttons[handle].SetToggle(index);
        }

        /// <summary>
        /// ボタンのトグル状態を取得
        /// </summary>
        protected int GetButtonToggleIndex(int handle)
        {
            return _buttons[handle].GetToggleIndex();
        }

        /// <summary>
        /// クリックされたときの処理
        /// </summary>
        /// <param name="id"></param>
        protected virtual void OnClickButton(int id)
        {
            // Receives the handle of the clicked DialogButton and passes it, with this dialog, to
            // every registered click callback. With none registered, the click is dropped.
            if(_clickCallback != null)
            {
                _clickCallback(this, id);
            }
        }

        /// <summary>
        /// コールバック関数の登録
        /// </summary>
        public void RegisterClickCallback(OnClickMethod callback)
        {
            // Register adds to the existing handlers, Set replaces them all with one, and Clear
            // removes them. The close callbacks below follow the same pattern.
            _clickCallback += callback;
        }

        /// <summary>
        /// コールバック関数の登録
        /// </summary>
        public void SetClickCallback(OnClickMethod callback)
        {
            _clickCallback = callback;
        }

        /// <summary>
        /// クリックコールバック関数を消去
        /// </summary>
        public void ClearClickCallback()
        {
            _clickCallback = null;
        }

        /// <summary>
        /// コールバック関数の登録
        /// </summary>
        public void RegisterCloseCallback(OnCloseMethod callback)
        {
            _closeCallback += callback;
        }

        /// <summary>
        /// コールバック関数の設定
        /// </summary>
        public void SetCloseCallback(OnCloseMethod callback)
        {
            _closeCallback = callback;
        }
        /// <summary>
        /// Closeコールバック関数を消去
        /// </summary>
        public void ClearCloseCallback()
        {
            _closeCallback = null;
        }
        /// <summary>
        /// ボタンのヒット確認
        /// </summary>
        public virtual bool ConfirmHitButton(TouchPhase phase, Vector2 posInfo)
        {
            // Touches are considered only while the dialog is OPEN and input-enabled, which
            // excludes both animations.
            if (IsActive() == false) {
                return false;
            }

            // Only a touch that has ended triggers a click, and the first button whose hit test
            // passes is clicked before the search stops. When nothing is hit, the method still
            // returns IsActive(), which is true at that point, so an open, active dialog reports
            // every touch as handled.
            if (phase == TouchPhase.Ended && _buttons != null) {
                // 作成したボタンにタッチ情報があるかどうか
                for (int i = 0; i < _buttons.Length; i++) {
                    if (_buttons[i].ConfirmHit(posInfo)) {
                        _buttons[i].Click();

                        return true;
                    }
                }
            }
            // 表示しているならタッチしていなくてもOK
            return IsActive();
        }

        /// <summary>
        /// ダイアログの種別を取得
        /// </summary>
        public DialogType GetDialogType()
        {
            return _type;
        }

        /// <summary>
        /// 有効・無効
        /// </summary>
        /// <param name="bEnable"></param>
        public void SetActive(bool bEnable)
        {
            _isActive = bEnable;
        }

        /// <summary>
        /// 有効状態
        /// </summary>
        /// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
        public bool IsActive()
        {
            // Both conditions are needed: _isActive is false during Close's reverse animation, and
            // the phase is not OPEN before the open animation completes.
            return _phase == Phase.OPEN && _isActive;
        }

        /// <summary>
        /// オープン状態
        /// </summary>
        /// <returns><c>true</c>, if opened was ised, <c>false</c> otherwise.</returns>
        public bool IsOpened()
        {
            return _phase == Phase.OPEN;
        }

        /// <summary>
        /// クローズ状態
        /// </summary>
        /// <returns><c>true</c>, if closeed was ised, <c>false</c> otherwise.</returns>
        public bool IsClosed()
        {
            return _phase == Phase.CLOSE;
        }

        /// <summary>
        /// 表示・非表示
        /// </summary>
        public void SetVisibility(bool visibility)
        {
            // The dialog's visibility is the GameObject's own active flag, so hiding it also stops
            // its Update calls.
            this.gameObject.SetActive(visibility);
        }

        /// <summary>
        /// 表示状態
        /// </summary>
        public bool IsVisibility()
        {
            return this.gameObject.activeSelf;
        }

    }
}
