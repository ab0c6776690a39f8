/*
 * Parses the common envelope of a server JSON response into public fields and decides whether the
 * call succeeded. Init reads the top-level access and core error codes, then optional keys under
 * "data". Only when isProcessSuccess is true does it build the nested unit, deck, user, material
 * and dialog objects. Endpoint subclasses call Init first and then read their own keys, so
 * isProcessSuccess means nothing until Init has run. An exception inside Init is caught and
 * replaced by fallback codes and a message from the UI table.
 */
using MHUtility;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// データ共通化クラス
/// </summary>
public class REM_RENLANO_Base
{
    public const string REM_TYPESTRING_ACCESS = "access";                   // アクセスコード

    /// <summary>
    /// The value under this top-level key goes into core_error_code, not error_code, which comes
    /// from inside "data".
    /// </summary>
    public const string REM_TYPESTRING_ERROR_CODE = "renlano_error_code";       // アクセスエラーコード

    public const string REM_TYPESTRING_DATA = "data";                       // データ

    /// <summary>
    /// These four keys are read from inside the "data" object. The presence of error_code decides
    /// whether the other three are read as well.
    /// </summary>
    public const string REM_TYPESTRING_DATA_ERROR_CODE = "error_code";      // エラーコード
    public const string REM_TYPESTRING_DATA_CONTROL_CODE = "control_code";  // アクセスコード
    public const string REM_TYPESTRING_DATA_HEADER = "header";              // ヘッダ
    public const string REM_TYPESTRING_DATA_MESSAGE = "message";            // メッセージ

    // アクセスコード
    public const string REM_COREERRORCODE_NONE = "0";						// エラー無し

	// エラーコード
	public const string REM_ERRORCODE_NONE	= "E0000000";					// エラー無し

	// アクセス向けエラーコード
	public const int	EXCEPTION_CONTROL_CODE	= -1;					// エラーコード
	/// <summary>
	/// Init's catch writes this pair. Because it differs from REM_ERRORCODE_NONE and app_result is
	/// set to 0 there, isProcessSuccess returns false after any caught exception.
	/// </summary>
	public const string	EXCEPTION_ERROR_CODE	= "E9999999";					// エラーコード

	// 独自API用
	public const int	REM_APPRESULT_ERROR_UNITOVER	= 10;	// ユニット数オーバー
	public const int	REM_APPRESULT_ERROR_LACKAP		= 11;	// AP不足
	public const int	REM_APPRESULT_BRIDGEERROR_SESSION_FAILD = 100;	// セッション失敗　連携システムではない場合のHTTPエラー
	public const string REM_TYPESTRING_DATA_APP_RESULT = "app_result";	// 実行結果
	public const string REM_TYPESTRING_DATA_APP_RESULT_MESSEAGE = "app_result_message";	// 実行結果メッセージ
	/// <summary>
	/// This is the only app_result value that isProcessSuccess treats as success. When the key is
	/// absent, app_result keeps its default of 0.
	/// </summary>
	public const int	REM_APPRESULT_SUCCESS	= 1;			// 実行結果成功

    /// <summary>
    /// アクセスコード
    /// </summary>
    public string access;
    /// <summary>
    /// コアエラーコード
    /// </summary>
    public string core_error_code;

    /// <summary>
    /// エラーコード
    /// </summary>
    public string error_code;

    /// <summary>
    /// 制御コード
    /// </summary>
    public int control_code;

    /// <summary>
    /// ヘッダ
    /// </summary>
    public string header;

    /// <summary>
    /// メッセージ
    /// </summary>
    public string message;

    /// <summary>
    /// ユニットリスト
    /// </summary>
    public REM_DATA_unit_list unit_list;

    /// <summary>
    /// デッキデータ
    /// </summary>
    public REM_DATA_deck_data deck_data = null;

	/// <summary>
	/// ユーザー情報
	/// </summary>
	public REM_DATA_user_info user_info;

	/// <summary>
	/// 進化素材
	/// </summary>
	public REM_DATA_evo_material evo_material;

    /// <summary>
    /// ダイアログ
    /// </summary>
    public REM_DATA_dialog_data dialog_data;

	/// <summary>
	/// アップデートURL
	/// </summary>
	public string update_url;

	/// <summary>
	/// メンテナンスURL
	/// </summary>
	public string mentenance_url;

	/// <summary>
	/// 独自APIの実行結果
	/// 1:成功　ほかはremotesystemの「独自API」エラーコード参照
	/// ハンドリングが必要な場合app_result_messageを表示
	/// </summary>
	public int app_result;
	/// <summary>
	/// 独自APIの実行結果メッセージ
	/// app_resultがエラーの場合表示する文言
	/// </summary>
	public string app_result_message;

    /// <summary>
    /// 成功判定
    /// </summary>
    public bool isProcessSuccess()
    {
        // Success needs core code "0" and either app_result 1 or error_code "E0000000". Example:
        // core "0", app_result 0, error_code "E0000000" gives true. Core "0", app_result 1 and any
        // error_code also gives true. Core "1" gives false whatever the rest holds.
        if (core_error_code == REM_COREERRORCODE_NONE)
        {
            if( app_result == REM_APPRESULT_SUCCESS || error_code == REM_ERRORCODE_NONE )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public bool Init(JsonData data)
    {
		// Every read below sits in this try, so a failing read or cast ends in the catch instead
		// of reaching the caller.
		try{

	        access = (string)data[REM_TYPESTRING_ACCESS];

	        core_error_code = (string)data[REM_TYPESTRING_ERROR_CODE];

		    Debug.Log( "REM_RENLANO_Data.access:" + access );
		    Debug.Log( "REM_RENLANO_Data.error_code:" + error_code ); 

            // JsonDataContainsKey guards these optional reads. When error_code is present,
            // control_code, header and message must also be readable, or the catch runs.
            if (JsonDataContainsKey(data[REM_TYPESTRING_DATA], REM_TYPESTRING_DATA_ERROR_CODE))
            {

	            error_code = (string)data[REM_TYPESTRING_DATA][REM_TYPESTRING_DATA_ERROR_CODE];

	            control_code = (int)data[REM_TYPESTRING_DATA][REM_TYPESTRING_DATA_CONTROL_CODE];

	            header = (string)data[REM_TYPESTRING_DATA][REM_TYPESTRING_DATA_HEADER];

	            message = (string)data[REM_TYPESTRING_DATA][REM_TYPESTRING_DATA_MESSAGE];
            }

			// app_result and its message are read together. Without the key, app_result stays 0,
			// so success then rests on error_code alone.
			if( JsonDataContainsKey(data[REM_TYPESTRING_DATA],REM_TYPESTRING_DATA_APP_RESULT) )
			{
				app_result = (int)data[REM_TYPESTRING_DATA][REM_TYPESTRING_DATA_APP_RESULT];
				app_result_message = (string)data[REM_TYPESTRING_DATA][REM_TYPESTRING_DATA_APP_RESULT_MESSEAGE];
			}

			Debug.Log( "RM_RENLANO_Data.app_result:"+app_result );
			Debug.Log( "RM_RENLANO_Data.app_result_message:"+app_result_message );

			if( JsonDataContainsKey(data[REM_TYPESTRING_DATA],"update_url") ){
				update_url = (string)data[REM_TYPESTRING_DATA]["update_url"];
			}

			if( JsonDataContainsKey(data[REM_TYPESTRING_DATA],"mentenance_url") ){
				mentenance_url = (string)data[REM_TYPESTRING_DATA]["mentenance_url"];
			}

	        // Nested objects are built only on success. After a failed call these fields keep
	        // their earlier values, which are null on a new instance.
	        if (isProcessSuccess() == true)
	        {
	            if (JsonDataContainsKey(data[REM_TYPESTRING_DATA], "unit_list"))
	            {
	                unit_list = new REM_DATA_unit_list(data[REM_TYPESTRING_DATA]["unit_list"]);
	            }

	            if (JsonDataContainsKey(data[REM_TYPESTRING_DATA], "deck_data"))
	            {
	                deck_data = new REM_DATA_deck_data(data[REM_TYPESTRING_DATA]["deck_data"]);
	            }

				if( JsonDataContainsKey(data[REM_TYPESTRING_DATA],"user_info") ){
					user_info = new REM_DATA_user_info(data[REM_TYPESTRING_DATA]["user_info"]);
				}

				if( JsonDataContainsKey(data[REM_TYPESTRING_DATA],"evolution_material") ){
					evo_material = new REM_DATA_evo_material(data[REM_TYPESTRING_DATA]["evolution_material"]);
				}

				if( JsonDataContainsKey(data[REM_TYPESTRING_DATA],"dialog_data") ){
					dialog_data = new REM_DATA_dialog_data(data[REM_TYPESTRING_DATA]["dialog_data"]);
				}
	        }
		}catch( System.Exception ){
			// 例外処理できるわけないので例外エラーコードをプロジェクト内で持っておく
			error_code = EXCEPTION_ERROR_CODE;
			control_code = EXCEPTION_CONTROL_CODE;
			app_result = 0;
			// Header and message come from entry 547 of the UI message table, so the caller has
			// text to show even when the response could not be read.
			header = g_db.UIMessageTable.get_header(547);
			message = g_db.UIMessageTable.get_message(547);
		}
        // Init returns true on every path, including after the catch. Callers learn of failure
        // through isProcessSuccess and the code fields.
        return true;
    }
	
    /// <summary>
    /// Returns true only when jd is a non-null JSON object whose dictionary view holds the key.
    /// Null, arrays and scalars all give false instead of throwing.
    /// </summary>
    public static bool JsonDataContainsKey(JsonData jd, string str)
    {
        bool ret = false;
        if (jd == null)
        {
            return ret;
        }

        if (jd.IsObject == false)
        {
            return ret;
        }

        // Casting to the non-generic IDictionary lets Contains test for the key without reading
        // its value.
        IDictionary id = jd as IDictionary;
        if( id == null ){
            return ret;
        }
        if (id.Contains(str))
        {
            ret = true;
        }
        
        return ret;
    }
}
