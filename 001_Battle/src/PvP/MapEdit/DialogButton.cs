/*
 * Describes and creates the touchable buttons of a map-edit dialog. A DIALOG_BUTTON_DATA entry
 * names the child object to turn into a button, its label child, its starting text and the
 * component type to add. CreateObject adds that component and stores the data, and the component's
 * Start coroutine later resolves the UIButton and label and sets initialized. Clicks leave through
 * Click, which passes the button's handle to the registered callbacks. DialogSwitchButton drives a
 * group of UIToggle components on the same object, chosen either by a single index or by a bit
 * mask.
 */
using System;
using Battle;
using UnityEngine;

namespace PvP.MapEdit
{
    /// <summary>
    /// ダイアログボタン情報
    /// </summary>
    public struct DIALOG_BUTTON_DATA
    {
        /// <summary>
        /// スクリプトの型
        /// </summary>
        public Type type;
        /// <summary>
        /// 画像の名前
        /// </summary>
        public string spriteName;
        /// <summary>
        /// Labelの名前
        /// </summary>
        public string labelName;
        /// <summary>
        /// 初期テキスト
        /// </summary>
        public string initialText;

        /// <summary>
        /// objType must be DialogButton or a subclass, because CreateObject casts the added
        /// component with as DialogButton and calls Initialize on the result.
        /// </summary>
        public DIALOG_BUTTON_DATA(Type objType, string spriteName, string labelName, string initialText = "")
        {
            this.type = objType;
            this.spriteName = spriteName;
            this.labelName = labelName;
            this.initialText = initialText;
        }

        /// <summary>
        /// The id is turned into text through UIMessageTable.get_message when the struct is built,
        /// not when the button appears.
        /// </summary>
        public DIALOG_BUTTON_DATA(Type objType, string spriteName, string labelName, int initialTextId)
        {
            this.type = objType;
            this.spriteName = spriteName;
            this.labelName = labelName;

            this.initialText = g_db.UIMessageTable.get_message(initialTextId);
        }

        /// <summary>
        /// Without a type argument, the plain DialogButton class is used.
        /// </summary>
        public DIALOG_BUTTON_DATA(string spriteName, string labelName, string initialText = "")
        {
            this.type = typeof(DialogButton);
            this.spriteName = spriteName;
            this.labelName = labelName;
            this.initialText = initialText;
        }

        public DIALOG_BUTTON_DATA(string spriteName, string labelName, int initialTextId)
        {
            this.type = typeof(DialogButton);
            this.spriteName = spriteName;
            this.labelName = labelName;
            this.initialText = g_db.UIMessageTable.get_message(initialTextId);
        }
    }

    internal class DialogButton :UIBehaviour
    {
        // =====================================================================

        // クリックコールバック関数
        public delegate void OnClickMethod(int id);

        // =====================================================================

        /// <summary>
        /// コールバック関数の登録
        /// </summary>
        private event OnClickMethod _delegate = null;

        /// <summary>
        /// ボタンを生成
        /// </summary>
        public static DialogButton CreateObject(GameObject parent, int handle, ref DIALOG_BUTTON_DATA data)
        {
            // spriteName is the name of the existing child under parent that becomes the button;
            // the component is added to that child.
            GameObject obj = Battle.BattleBehaviour.SearchObject(parent, data.spriteName);
            
            // A type that is not a DialogButton makes the as-cast yield null, and the Initialize
            // call below then throws.
            DialogButton scr = null;

            // ダイアログボタンのクラス取得
            scr = obj.AddComponent(data.type) as DialogButton;

            // 初期化
            return scr.Initialize(handle, data.labelName, data.initialText);
        }
        /// <summary>
        /// This overload ignores data.type, always adds a plain DialogButton and leaves the handle
        /// at 0, so every click from such a button reports id 0.
        /// </summary>
        public static DialogButton CreateObject(GameObject parent, ref DIALOG_BUTTON_DATA data)
        {
            GameObject obj = Battle.BattleBehaviour.SearchObject(parent, data.spriteName);
            return obj.AddComponent<DialogButton>().Initialize(data.labelName, data.initialText);
        }
        /// <summary>
        /// Both Initialize overloads only store values; the label is not looked up until
        /// SetupInitialData runs from Start.
        /// </summary>
        protected virtual DialogButton Initialize(string label, string initialText)
        {
            _labelName = label;
            _initialText = initialText;
            return this;
        }
        protected virtual DialogButton Initialize(int handle, string label, string initialText)
        {
            _handle = handle;
            _labelName = label;
            _initialText = initialText;

            return this;
        }
        /// <summary>
        /// Caches the UIButton on this object and the label child. When the label child is absent,
        /// _label stays null and SetButtonText cannot be used.
        /// </summary>
        protected virtual System.Collections.IEnumerator SetupInitialData()
        {
            _button = gameObject.GetComponent<UIButton>();
            GameObject obj = Battle.BattleBehaviour.SearchObject(this.gameObject, _labelName);
            if (obj != null) {
                _label = obj.GetComponent<UILabel>();
                _label.text = _initialText;
            }
            yield break;
        }

        private int _handle;
        private UILabel _label;
        protected UIButton _button;
        private string _labelName = string.Empty;
        private string _initialText = string.Empty;

        /// <summary>
        /// Use this for initialization
        /// </summary>
        protected System.Collections.IEnumerator Start()
        {
            // Subclass setup runs inside the overridden SetupInitialData, so initialized becomes
            // true only after DialogSwitchButton has also collected its toggles.
            yield return StartCoroutine(this.SetupInitialData());

            initialized = true;
        }

        /// <summary>
        /// タッチ座標がボタンのポリゴンにヒットしているかを確認する
        /// </summary>
        /// <param name="pos">The position.</param>
        public bool ConfirmHit(Vector2 pos)
        {
            // The hit test is delegated to UIBehaviour.ConfirmHit with this object's collider and
            // the string GUI. DialogBase.ConfirmHitButton calls it only for touches that have
            // ended.
            return UIBehaviour.ConfirmHit("GUI", this.collider, pos);
        }

        /// <summary>
        /// ダイアログボタンに表示する文字列を設定する
        /// </summary>
        /// <param name="text">文字列</param>
        public void SetButtonText(string text)
        {
            // The text is stored in _initialText as well as shown on the label.
            this._initialText = text;
            this._label.text = this._initialText;
        }

        /// <summary>
        /// クリック
        /// </summary>
        public void Click()
        {
            if (_delegate != null) {
                // _handle is the index the button was created with, which DialogBase uses as the
                // click id.
                _delegate(_handle);
            }
        }

        /// <summary>
        /// ボタンの有効/無効
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            // Enabled state lives on the UIButton found in SetupInitialData, so these calls need
            // Start to have run.
            _button.isEnabled = enabled;
        }

        /// <summary>
        /// ボタンの有効/無効状態
        /// </summary>
        /// <returns><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</returns>
        public bool IsEnabled()
        {
            return _button.isEnabled;
        }

        /// <summary>
        /// 表示・非表示
        /// </summary>
        public void SetVisibility(bool visibility)
        {
            this.gameObject.SetActive(visibility);
        }

        /// <summary>
        /// トグルの切り替え
        /// </summary>
        /// <param name="index"></param>
        public virtual void SetToggle(int index)
        {
            // noop
        }

        /// <summary>
        /// トグルの状態を返す
        /// </summary>
        /// <returns></returns>
        public virtual int GetToggleIndex()
        {
            // noop
            return -1;
        }

        /// <summary>
        /// コールバック関数の登録
        /// </summary>
        public void RegisterClickCallback(OnClickMethod callback)
        {
            // Callbacks accumulate; DialogBase registers its OnClickButton once per button in
            // SetupButtons.
            _delegate += callback;
        }
    }

    
    /// <summary>
    /// スイッチボタン
    /// </summary>
    /// <remarks>
    /// チェックボタンとしても使用可能
    /// </remarks>     
    internal class DialogSwitchButton : DialogButton
    {
        // =====================================================================

        //========================================
        // NGUI Pro
        // UIToggle子要素順番
        // [0] : ブランク
        // [1] : ON
        // [2] : OFF
        //========================================
        public const int SWITCH_ON = 0;
        public const int SWITCH_OFF = 1;
        private const int MAX_SWITCH = 2;       

        // =====================================================================

        /// <summary>
        /// Trueに設定されたスイッチリスト
        /// </summary>
        private UIToggle[] _switchs;

        /// <summary>
        /// 設定されたスイッチマスク
        /// </summary>
        private int _currentSwitchMask;

        /// <summary>
        /// 設定されたスイッチ
        /// </summary>
        private int _currentSwitch = -1;

        /// <summary>
        /// Collects every UIToggle component on this same GameObject, in the order GetComponents
        /// returns them. That order defines the indices used by SetToggle and the bit positions
        /// used by SetToggleMask.
        /// </summary>
        protected override System.Collections.IEnumerator SetupInitialData()
        {
            yield return StartCoroutine(base.SetupInitialData());

            // スイッチ除法取得
            _switchs = GetComponents<UIToggle>();
        }


        /// <summary>
        /// クリック反転
        /// </summary>
        private void OnClick()
        {
            //--------------------------------------------------
            // DialogButtonSwitchは順番でトグルを使用するため、
            // OnClickの処理で戻る。
            //--------------------------------------------------
            if(_currentSwitch != -1)
            {
                // Reasserts the index last chosen with SetToggle whenever the button is clicked.
                // After SetToggleMask, _currentSwitch is -1 and the click is left alone.
                SetToggle(_currentSwitch);
            }
        }

        /// <summary>
        /// スイッチを引数で指定したように切り替え
        /// </summary>
        /// <param name="switchIndex"></param>
        public override void SetToggle(int switchIndex)
        {
            //--------------------------------------------------
            // _switchesの順番で設定
            //--------------------------------------------------
            for (int i = 0; i < _switchs.Length; i++)
            {
                // Exactly the toggle at switchIndex is set on and the others off; an index outside
                // the range, such as -1, turns every toggle off.
                _switchs[i].value = (i == switchIndex);
            }

            // 設定されたスイッチを代入
            _currentSwitch = switchIndex;

            //-------------------
            // マスクを0に
            //-------------------
            _currentSwitchMask = 0;
        }

        /// <summary>
        /// スイッチをマスク情報で一括切り替え
        /// </summary>
        /// <param name="mask"></param>
        public virtual void SetToggleMask(int mask)
        {
            // Bit i of mask drives toggle i: with three toggles, mask 5 (binary 101) turns toggles
            // 0 and 2 on and toggle 1 off, and bits at or above the toggle count are ignored. Mask
            // mode sets _currentSwitch to -1, so GetToggleIndex then reports -1.
            int path = 0;

            //--------------------------------------------------
            // _switchesの順番は1番目が0、2番目が1 3番目が2 ・・・
            //--------------------------------------------------
            for (int i = 0; i < _switchs.Length; i++)
            {
                path = (mask & (1 << i));
                _switchs[i].value = (path != 0);
            }

            // スイッチを-1に
            _currentSwitch = -1;

            //----------------------------
            // マスクを設定
            //----------------------------
            _currentSwitchMask = mask;
        }

        /// <summary>
        /// トグルの状態を返す。
        /// </summary>
        /// <returns>現在設定されているスイッチ</returns>
        public override int GetToggleIndex()
        {
            // Returns -1 before any SetToggle call and after SetToggleMask.
            return _currentSwitch;
        }

        /// <summary>
        /// スイッチのチェック
        /// </summary>
        /// <param name="active"></param>
        public void SetActive(bool active)
        {
            // Same as SetEnabled: both act on UIButton.isEnabled.
            _button.isEnabled = active;
        }

        /// <summary>
        /// スイッチの状態
        /// </summary>
        /// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
        public bool IsActive()
        {
            return _button.isEnabled;
        }
    }


}
