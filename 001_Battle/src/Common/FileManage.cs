/*
 * Static wrappers over System.IO.File that log any exception as a Unity warning instead of
 * throwing, so failed saves, deletes and copies are silent to the caller.
 */
using System;
using System.IO;

namespace Common
{
	public static class FileManage 
	{
		/// <summary>
		/// ファイル保存 
		/// </summary>
		public static void Save(string filePath, string text)
		{
			try
			{
				File.WriteAllText(filePath, text);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}

		/// <summary>
		/// ファイル読み込み
		/// </summary>
		public static bool Load(string filePath,ref string loadData)
		{
            bool rtn = false;
			// When the file does not exist, loadData is left untouched and false is returned.
			if (File.Exists(filePath))
			{
				try
				{
					loadData = File.ReadAllText(filePath);
				}
				catch (Exception e)
				{
					loadData = string.Empty;
					UnityEngine.Debug.LogWarning(e.Message);
				}
                finally
                {
                    rtn = true;
                }
			}
            return rtn;

		}

		/// <summary>
		/// ファイル削除
		/// </summary>
		public static void Remove(string filePath)
		{
			try
			{
				// File.Delete does not throw for a missing file, so removing a path that is absent
				// logs nothing.
				File.Delete(filePath);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}

		/// <summary>
		/// ファイルコピー
		/// </summary>
		public static void Copy(string srcFilePath,string destFilePath, bool overWrite)
		{
			try
			{
				// With overWrite false, an existing destination raises an exception, which is only
				// logged.
				File.Copy(srcFilePath, destFilePath, overWrite);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning(string.Format("error : {0}", e.Message));
			}
		}
	}
}
