/*
 * Extends the button wrapper with the NGUI UIToggle found on the same object at Start. SetToggle
 * sets the toggle's value and turns the toggle component off; IsToggle reads the value.
 */
using UnityEngine;
using System.Collections;

namespace Quest
{
    class ToggleButton : BaseUIButton
    {
        /// <summary>
        /// 各UIコンポーネントがStart呼ばれた時に発火されます
        /// </summary>
        protected override IEnumerator Start()
        {
            // The button is set up before the toggle, and IsInitialized becomes true only after
            // both.
            this.SetupButton(gameObject.GetComponent<UIButton>());
            this.SetupToggle(this.gameObject.GetComponent<UIToggle>());

            // ボタン設定後に初期化済みであることを指定
            IsInitialized = true;
            yield break;
        }

        UIToggle _toggle = null;

        /// <summary>
        /// セットアップ
        /// </summary>
        /// <param name="toggle"></param>
        protected void SetupToggle(UIToggle toggle)
        {
            _toggle = toggle;
        }

        /// <summary>
        /// トグルのON・OFF切り替え
        /// (切り替えの際は、アニメーションが実行される場合があるので、ボタンの有効状態を解除する)
        /// </summary>
        /// <param name="flag">切り替えた状態</param>
        public void SetToggle(bool flag)
        {
            _toggle.value = flag;

            // The UIToggle component stays disabled after this; nothing in this class turns it
            // back on.
            _toggle.enabled = false;
        }

        /// <summary>
        /// トグルがON状態であることを返します
        /// </summary>
        public bool IsToggle()
        {
            // Throws when Start has not yet supplied a toggle.
            return _toggle.value;
        }
    }
}
