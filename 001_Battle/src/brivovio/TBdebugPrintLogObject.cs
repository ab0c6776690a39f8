using UnityEngine;
using System.Collections.Generic;

namespace brivovio {

/// <summary>
/// デバッグ用エラー出力
/// </summary>
public class TBdebugPrintLogObject : TBmonoBehaviour {

    /// <summary>
    /// ファイル出力するかどうか
    /// </summary>
    [UnityEngine.SerializeField]
    bool _logFileWrite = false;
    
    /// <summary>
    /// 表示ログ保存用 
    /// </summary>
    [UnityEngine.SerializeField]
    List<string> _logs;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TBdebugPrintLogObject()
    {
    }

    /// <summary>
    /// デバッグ用オブジェクトの生成
    /// </summary>
    /// <returns>生成したGameObject</returns>
    public static GameObject CreateGameObject()
    {
        GameObject    gameObject;
        
        gameObject                      = new GameObject("TBdebugPrintLogObject");
        // Created and kept across scene loads; calling this again creates a second object rather
        // than reusing the first.
        gameObject.AddComponent<TBdebugPrintLogObject>();

        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        
        return gameObject;
    }

	void Awake()
	{
	}

    void OnDestroy()
	{
	}
	
    /// <summary>
    /// エラーログを取得して保存
    /// </summary>
    /// <param name="logString">ログ文字列</param>
    /// <param name="stackTrace">スタックトレース</param>
    /// <param name="correntLogType">ログの種類</param>
    void HandleLog(string logString, string stackTrace, LogType correntLogType)
    {
    }

	void Update ()
	{
	}
}
}
