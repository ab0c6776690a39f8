using UnityEngine;

namespace brivovio {
	public static class TBdebug {

		/// <summary>
		/// ページナンバー
		/// </summary>
		public enum PAGE
		{
			/// <summary>
			/// MAX marks the number of real pages; CURRENT comes after it and is not a page of its
			/// own.
			/// </summary>
			SYSTEM = 0,	//管理
			SCENE_WORK,	//シーンワーク
			SOUND,		//音
			DOWNLOAD,	//ダウンロード
			MAX,
			CURRENT	//現在選択
		};

		//デバッグログファイル名
		const string debugLogFileName = "/errorlog.txt";

	/// <summary>
	/// 指定ページにポーズさせたいデバッグプリントを出力
	/// </summary>
	/// <param name="page">ページ番号</param>
	/// <param name="x">表示位置X</param>
	/// <param name="y">表示位置Y</param>
	/// <param name="col">表示色</param>
	/// <param name="str">表示文字列</param>
	[System.Diagnostics.Conditional("TB_DEBUG")]
	[System.Diagnostics.Conditional("TB_RELEASE")]
	public static void DebugPrint(PAGE page, float x, float y, Color col, string str)
	{
	}

	/// <summary>
	/// Assert
	/// </summary>
	/// <param name="condition">条件</param>
	/// <param name="str">文字列</param>
	[System.Diagnostics.Conditional("TB_RELEASE")]
	[System.Diagnostics.Conditional("TB_DEBUG")]
	public static void Assert( bool condition, string str )
	{
		if(condition == false) {
			// Frame 1 is the caller, so the message carries the file and line of the failing
			// Assert call when debug symbols are present.
			System.Diagnostics.StackFrame sf = new System.Diagnostics.StackFrame(1,true);
			string filen = sf.GetFileName();
			int linenum = sf.GetFileLineNumber();

			string	dispStr = filen + "(" + linenum + "):" + str;

			// Throws rather than logs, so a failed assertion stops the calling code in those
			// builds.
			throw new UnityException(dispStr);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	public static void Update()
	{
	}

	/// <summary>
	/// 描画処理
	/// </summary>
	public static void OnGUI()
	{
	}

	/// <summary>
	/// デバッグプリント出力をONにする
	/// </summary>
	public static void DisplayDebugPrintEnable()
	{
	}
	
	/// <summary>
	/// デバッグプリント出力をOFFにする
	/// </summary>
	public static void DisplayDebugPrintDisable()
	{
	}

	/// <summary>
	/// デバッグプリントのページ指定
	/// </summary>
	/// <param name="page">ページ</param>
	public static void DisplayDebugPrintPage(PAGE page)
	{
	}

	/// <summary>
	/// コンソールにログ出力
	/// </summary>
	/// <param name="str">文字列</param>
	public static void WriteLog( string str )
	{
	}

	/// <summary>
	/// ログファイルに書きだす
	/// </summary>
	/// <param name="log">書き出すメッセージ</param>
	public static void FileLog(string log)
	{
	}

	/// <summary>
	/// ログファイルに書きだす
	/// </summary>
	/// <param name="log">書き出すメッセージ</param>
	public static void FileLogWarning(string log)
	{
	}

	/// <summary>
	/// ログファイルに書き出す
	/// </summary>
	/// <param name="log">書き出すメッセージ</param>
	public static void FileLogError(string log)
	{
	}
}}
