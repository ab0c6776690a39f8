using UnityEngine;

namespace Quest
{
    /// <summary>
    /// 全UIコンポーネント共通クラス
    /// </summary>
    class BaseUIComponent : BaseComponent
    {
        /// <summary>
        /// アクティブであることを指定します
        /// </summary>
        [SerializeField]
        protected bool _active = false;

        /// <summary>
        /// 有効状態を指定します
        /// </summary>
        /// <param name="flag"></param>
        public virtual void SetActive(bool flag)
        {
            // Records the state only; subclasses also switch the widget.
            _active = flag;
        }
        /// <summary>
        /// アクティブ状態であることを返します
        /// </summary>
        public virtual bool IsActive()
        {
            return _active;
        }

        /// <summary>
        /// 可視状態を指定します
        /// </summary>
        /// <param name="flag"></param>
        public virtual void SetVisibility(bool flag)
        {
            // Visibility is the GameObject's own active state, separate from the _active input
            // flag.
            gameObject.SetActive(flag);
        }
        /// <summary>
        /// 可視状態であることを返します
        /// </summary>
        public virtual bool IsVisibility()
        {
            // activeSelf ignores the parents, so this can be true while a parent is inactive.
            return gameObject.activeSelf;
        }
    }
}
