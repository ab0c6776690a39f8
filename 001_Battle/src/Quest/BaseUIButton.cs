/*
 * Wraps an NGUI UIButton with an integer key and a single click callback. Start takes the UIButton
 * on the same object, and SetupButton adds a UIButtonMessage that sends "OnClickButton" back to
 * this object. OnClickButton then passes the key to the callback RegisterDefaultClickCallback last
 * stored.
 */
using UnityEngine;
using System.Collections;

namespace Quest
{
    class BaseUIButton : BaseUIComponent
    {
        /// <summary>
        /// ボタン有効状態を設定します
        /// </summary>
        public override void SetActive(bool flag)
        {
            // Keeps the NGUI button's enabled state in step with the inherited active flag. When
            // no UIButton has been set up, only the flag changes.
            if (_uiButton != null)
            {
                _uiButton.isEnabled = flag;
            }

            base.SetActive(flag);
        }

        /// <summary>  
        /// ボタンコールバックデリゲート  
        /// </summary>  
        public delegate void DefaultClickMethod(int uniqueKey);

        DefaultClickMethod _defaultCallback = null;

        [SerializeField]
        private UIButton _uiButton = null;

        [SerializeField]
        int _uniqueKey = -1;

        /// <summary>
        /// ボタンの初期化、ユニークキーを指定して下さい
        /// </summary>
        /// <param name="key">ユニークキー</param>
        public BaseUIButton Initialize(int key)
        {
            this._uniqueKey = key;

            return this;
        }

        /// <summary>
        /// Same as the non-generic Initialize, but returns null through the `as` cast when this
        /// button is not a T.
        /// </summary>
        public T Initialize<T>(int key) where T : BaseUIButton
        {   
            this._uniqueKey = key;

            return this as T;
        }

        /// <summary>
        /// 各UIコンポーネントがStart呼ばれた時に発火されます
        /// </summary>
        protected override IEnumerator Start()
        {
            // The key is read only at click time, so Initialize may be called before or after this
            // runs.
            this.SetupButton(gameObject.GetComponent<UIButton>());

            // ボタン設定後に初期化済みであることを指定
            IsInitialized = true;
            yield break;
        }

        /// <summary>
        /// ボタンコンポーネントをセットアップする
        /// </summary>
        protected void SetupButton(int key, UIButton button)
        {
            _uniqueKey = key;
            _uiButton = button;

            // Each call adds another UIButtonMessage, so setting up the same button twice makes
            // OnClickButton fire twice per click.
            UIButtonMessage msg = this.gameObject.AddComponent<UIButtonMessage>();

            msg.target = this.gameObject;
            msg.functionName = "OnClickButton";
        }

        protected void SetupButton(UIButton button)
        {
            SetupButton(_uniqueKey, button);
        }

        /// <summary>
        /// デフォルト実装
        /// ボタンクリック時に呼ばれる
        /// </summary>
        protected virtual void OnClickButton()
        {
            // A click with no registered callback does nothing.
            if (_defaultCallback != null)
            {
                _defaultCallback(_uniqueKey);
            }
        }

        /// <summary>
        /// デフォルトボタン処理を設定します
        /// </summary>
        /// <param name="method"></param>
        public void RegisterDefaultClickCallback(DefaultClickMethod method)
        {
            // Replaces any earlier callback; only one is held.
            _defaultCallback = method;
        }


        /// <summary>
        /// ユニークキーの取得
        /// </summary>
        public int GetUniqueKey()
        {
            return _uniqueKey;
        }
    }
}
