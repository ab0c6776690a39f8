/*
 * Static helpers for LitJson JsonData. The setters write a key and log any failure. The getters
 * return null instead of throwing, and the typed getters fall back to a default when the value is
 * missing or has another JSON type. The Try forms report success as a bool. The typed getters and
 * Try forms all go through GetJsonData, so its null-on-failure rule drives every fallback. The
 * file helpers load, save, copy and delete through FileManage or System.IO.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace Common
{
	public static class JsonParser
	{
		#region JsonData関連v
		#region Set系
		/// <summary>
		/// json形式に変換し、参照渡しされたJsonDataにキーを追加で設定します
		/// </summary>
		public static void SetDataToJsonData(ref JsonData saveJsonData, string key, JsonData data)
		{
			try
			{
				// The key is added or replaced. The int, string and bool overloads below rely on
				// LitJson's implicit conversions to JsonData.
				saveJsonData[key] = data;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}

		public static void SetDataToJsonData(ref JsonData saveJsonData, string key, int value)
		{
			try
			{
				saveJsonData[key] = value;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}

		public static void SetDataToJsonData(ref JsonData saveJsonData, string key, string value)
		{
			try
			{
				saveJsonData[key] = value;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}

		public static void SetDataToJsonData(ref JsonData saveJsonData, string key, bool value)
		{
			try
			{
				saveJsonData[key] = value;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}
		#endregion


		#region getter
		public static JsonData GetJsonData(JsonData jsonData, string key)
		{
			// A null parent gives null without a warning, so chained lookups through missing
			// levels stay quiet.
			if (jsonData == null) { return null; }

			try
			{
				return jsonData[key];
			}
			catch (KeyNotFoundException)
			{
				UnityEngine.Debug.LogWarning(string.Format("not found key. : {0}", key));
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.ToString()));
				return null;
			}

			return null;
		}

		#region 変換付き取得
		public static int GetIntFromJsonData(JsonData jsonData, string key,int defaultValue = default(int))
		{
			JsonData data = GetJsonData(jsonData, key);

			// Only values that LitJson holds as int qualify. {"n": 3.0} or {"n": "3"} gives
			// defaultValue, and so does a missing key.
			if (data != null && data.IsInt)
			{
				return (int)data;
			}

			return defaultValue;
		}

		public static string GetStringFromJsonData(JsonData jsonData, string key, string defaultValue = "")
		{
			JsonData data = GetJsonData(jsonData, key);

			if (data != null && data.IsString)
			{
				return (string)data;
			}
			return defaultValue;
		}

		public static bool GetBooleanFromJsonData(JsonData jsonData,string key, bool defaultValue = default(bool))
		{
			JsonData data = GetJsonData(jsonData, key);

			if (data != null && data.IsBoolean)
			{
				return (bool)data;
			}
			return defaultValue;
		}
		#endregion

		/// <summary>
		/// jsonData is overwritten even on failure, in that case with null.
		/// </summary>
		public static bool TryGetJsonData(ref JsonData jsonData, JsonData parentData, string key)
		{
			jsonData = GetJsonData(parentData, key);

			return (jsonData != null);
		}

		/// <summary>
		/// intData always receives a value: the found int when true is returned, and defaultValue
		/// when false is returned.
		/// </summary>
		public static bool TryGetIntFromJsonData(ref int intData, JsonData jsonData, string key, int defaultValue = default(int))
		{
			JsonData data = null;
			if (TryGetJsonData(ref data, jsonData, key) && data != null && data.IsInt)
			{
				intData = (int)data;
				return true;
			}

			intData = defaultValue;
			return false;
		}

		/// <summary>
		/// Strings follow the same rule: a number stored under key gives false and defaultValue.
		/// </summary>
		public static bool TryGetStringFromJsonData(ref string stringData, JsonData jsonData, string key, string defaultValue = "")
		{
			JsonData data = null;
			if (TryGetJsonData(ref data, jsonData, key) && data != null && data.IsString)
			{
				stringData = (string)data;
				return true;
			}

			stringData = defaultValue;
			return false;
		}
		#endregion

		#region JsonArray
		/// <summary>
		/// Same contract as the key lookup, applied to array positions. A failing index is logged
		/// and null is returned.
		/// </summary>
		public static JsonData GetJsonData(JsonData jsonData, int index)
		{

			if (jsonData == null) { return null; }

			try
			{
				return jsonData[index];
			}
			catch (KeyNotFoundException)
			{
				UnityEngine.Debug.LogWarning(string.Format("not found key. : {0}", index));
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
				return null;
			}

			return null;
		}

		public static int GetIntFromJsonData(JsonData jsonData, int index, int defaultValue = default(int))
		{
			JsonData data = GetJsonData(jsonData, index);

			if (data != null && data.IsInt)
			{
				return (int)data;
			}

			return defaultValue;
		}

		public static string GetStringFromJsonData(JsonData jsonData, int index, string defaultValue = "")
		{
			JsonData data = GetJsonData(jsonData, index);

			if (data != null && data.IsString)
			{
				return (string)data;
			}
			return defaultValue;
		}

		public static bool TryGetJsonData(ref JsonData jsonData, JsonData parentData, int index)
		{
			jsonData = GetJsonData(parentData, index);

			return (jsonData != null);
		}

		public static bool TryGetIntFromJsonData(ref int intData, JsonData jsonData, int index, int defaultValue = default(int))
		{
			JsonData data = null;
			if (TryGetJsonData(ref data, jsonData, index) && data != null && data.IsInt)
			{
				intData = (int)data;
				return true;
			}

			intData = defaultValue;
			return false;
		}
		#endregion
		#endregion JsonData関連^



		#region ファイル関連v
		/// <summary>
		/// Save errors are logged inside FileManage.Save and never reach the caller.
		/// </summary>
		public static void FileSave(string filePath, string text)
		{
			FileManage.Save(filePath, text);
		}

		/// <summary>
		/// ファイルの存在チェック
		/// </summary>
		public static bool IsFileExists(string filePath)
		{
			// File.Exists returns false for null, empty or invalid paths rather than throwing.
			if (File.Exists(filePath))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// json形式のファイルを読み込みJsonDataとして返します
		/// </summary>
		public static bool FileLoad(string loadFilePath,ref JsonData outJsonData)
		{
			try
			{
                string loadText = string.Empty;
                // FileManage.Load reports false only for a missing file, which yields null and
                // false here. Text that fails to parse is caught below with the same result.
                if( FileManage.Load( loadFilePath,ref loadText) )
                {
				    outJsonData = JsonMapper.ToObject(loadText);
                }
                else
                {
                    outJsonData = null;
                    return false;
                }
			}
			catch (Exception e)
			{
                outJsonData = null;
				UnityEngine.Debug.LogWarning(e.Message);
                return false;
			}
            return true;
		}

		/// <summary>
		/// テキスト形式のファイルを読み込みstring型で返します
		/// </summary>
		public static bool FileLoadText(string loadFilePath, ref string sourceStringData)
		{
			try
			{
                // Reads the file directly rather than through FileManage, so a missing file
                // surfaces as an exception and returns false with an empty string.
                sourceStringData = File.ReadAllText(loadFilePath);
			}
			catch (Exception e)
			{
				sourceStringData = string.Empty;
				UnityEngine.Debug.LogWarning(e.Message);
                return false;
			}
            return true;
		}

		/// <summary>
		/// ファイル削除 
		/// </summary>
		public static void FileRemove(string filePath)
		{
			try
			{
				FileManage.Remove(filePath);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}

		/// <summary>
		/// ファイルコピー
		/// </summary>
		public static void FileCopy(string sourceFilePath, string verifyFilePath, bool overWrite = true)
		{
			// overWrite defaults to true here, whereas FileManage.Copy requires it to be given.
			try
			{
				FileManage.Copy(sourceFilePath, verifyFilePath, overWrite);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}

		#endregion
	}
}
