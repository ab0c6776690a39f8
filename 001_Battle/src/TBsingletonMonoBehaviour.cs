// TBsingletonMonoBehaviour.cs
using UnityEngine;

/**
 * @brief		シングルトン型MonoBehaviourテンプレート
 * @date			2014/07/19
 */
public class TBsingletonMonoBehaviour<T> : brivovio.TBmonoBehaviour
  where T : brivovio.TBmonoBehaviour
{
  /**@brief		単一インスタンス*/
  static T instance;

  /**
	 * @brief		インスタンス確保.基盤存在しない場合, 検索する.
	 * @return	インスタンス
	 */
  public static T Instance
  {
    get
    {
      // The scene is searched only while the cached field is null, so once an instance is found
      // later reads reuse it without searching.
      if (instance == null)
      {
        instance = (T)FindObjectOfType(typeof(T));
        // If no object of type T is loaded, a warning is logged, null is returned, and the next
        // read searches again.
        if (instance == null)
        {
          Debug.LogWarning(typeof(T) + "is nothing");
        }
      }
      return instance;
    }
  }

  /**
	 * @brief		存在のみ確認する(生成はしない).
	 */
  public static void FindInstance()
  {
    if (instance == null)
    {
      // Same lazy lookup as the Instance getter; it only fills the cache.
      instance = (T)FindObjectOfType(typeof(T));
      if (instance == null)
      {
        Debug.LogWarning(typeof(T) + "is nothing");
      }
    }
  }

  /**
	 * @brief		インスタンスをクリアします.
	 */
  public static void ClearInstance()
  {
    // Forces the next Instance read to search the scene again.
    instance = null;
  }

  /**
	 * @brief		インスタンス確認.基盤存在しない場合でも検索しない.
	 * @return	インスタンス
	 */
  public static T ConfirmInstance()
  {
    // Returns the cached value, possibly null, with no scene search.
    return instance;
  }
}
