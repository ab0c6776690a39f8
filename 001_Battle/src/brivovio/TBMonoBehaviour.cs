// TBMonoBehaviour.cs
using UnityEngine;

namespace brivovio
{
  /**
   * @brief TBMonoBehaviourの基幹クラス
   */
  public class TBmonoBehaviour : MonoBehaviour
  {

    /**
     * @brief 初期化処理済かチェック
     */
    public bool initialized
    {
      get { return _initialized; }
      protected set { _initialized = value; }
    }

    /// <summary>
    /// Starts false; only this class or subclasses can set it, through the protected setter.
    /// </summary>
    bool _initialized = false;
  }
}
