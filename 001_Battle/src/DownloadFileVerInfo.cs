/*
 * Records the last downloaded version of each file and keeps them as a JSON array in
 * fileversion.json under the app's persistent data path. Each entry is held twice: as a Data
 * object read by CheckVersion, and as its JSON text, which GetJson joins into the saved array.
 * Load fills both maps from disk, and SetVersion updates both and saves at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

// ダウンロードファイルのバージョン(保存用JSON)
public class DownloadFileVerInfo
{
	public class Data
	{
		public string file;
		public int version;
	}

	// セーブファイル名
	private const string SAVE_FILE_NAME = "/fileversion.json";

	// 情報
	private Dictionary<string, DownloadFileVerInfo.Data> _DictVersion;
	public Dictionary<string, DownloadFileVerInfo.Data> DictVersion
	{
		get { return _DictVersion; }
	}

	// JSON用
	private Dictionary<string, string> _DictVersionJson;
	
	public DownloadFileVerInfo()
	{
		_DictVersion = new Dictionary<string, DownloadFileVerInfo.Data>();
		_DictVersionJson = new Dictionary<string, string>();
	}

	// 解放
	public void Release()
	{
		if(_DictVersion!=null)
		{
			_DictVersion.Clear();
			_DictVersionJson.Clear();
		}
	}

	// JSON作成
	protected string GetJson()
	{
		string[] string_array = new string[_DictVersionJson.Count];
		_DictVersionJson.Values.CopyTo(string_array, 0);

		// The saved array is a plain join of the per-file JSON objects in the dictionary's value
		// order; two entries give "[{...},{...}]".
		string json = "[" + string.Join(",", string_array) + "]";

		return json;
	}

	// JSON取得
	protected void SetJson(string json)
	{
		// Both maps are cleared first, so a parse error partway through leaves only the entries
		// read so far. A duplicate file name makes Add throw, which Load catches and logs.
		_DictVersion.Clear();
		_DictVersionJson.Clear();

		JsonData v = JsonMapper.ToObject(json);
		for(int i=0; i<v.Count; i++)
		{
			DownloadFileVerInfo.Data data = new DownloadFileVerInfo.Data();
			data.file = (string)v[i]["file"]; 
			data.version = (int)v[i]["version"];

			_DictVersion.Add(data.file, data);
			_DictVersionJson.Add(data.file, string.Format("{{\"file\":\"{0}\",\"version\":{1}}}", data.file, data.version));
		}
	}

	// セーブファイル名取得
	public static string GetSaveFileName()
	{
		string path = Application.persistentDataPath + SAVE_FILE_NAME;
		return path;
	}

	//=========================================================================
	// 保存
	//=========================================================================
	public void Save ()
	{
		string json = GetJson();
		try {
			// On any write failure the possibly partial file is deleted, so the next Load finds no
			// file and starts empty. The exception is then rethrown.
			File.WriteAllText(GetSaveFileName(), json, Encoding.GetEncoding("utf-8"));
		} catch (IOException e) { // 存在クリア
			File.Delete(GetSaveFileName());
			Debug.Log("Save:IOException - " + GetSaveFileName() + ", " + e);
			throw e;
        } catch (Exception e) { // 存在クリア			
			File.Delete(GetSaveFileName());
			Debug.LogError( "Save:Exception - " + GetSaveFileName() + ", " + e);
			throw e;
		}
	}

	//=========================================================================
	// 読み込み
	//=========================================================================
	public void Load ()
	{
		// ファイルが存在しているかの確認
		if(File.Exists(GetSaveFileName())==true)
		{ 
			try {
				// 読み込み
				string json = File.ReadAllText(GetSaveFileName(), Encoding.GetEncoding("utf-8"));
				// An empty file leaves the current maps as they are.
				if(0 < json.Length)
			    {
			        SetJson ( json ); 
			    }
			} catch(FileNotFoundException) { // ファイルがなかった場合
				Debug.Log("File Not Found - " + GetSaveFileName());
			} catch(IOException e) {
				Debug.Log("Load:IOException - " + GetSaveFileName() + ", " + e);
			} catch (Exception e) { // 読み込み失敗
				Debug.LogError("Load:Exception - " + GetSaveFileName() + ", " + e);
			}
		}
	}

	// ダウンロードが必要だったらtrue
	public bool CheckVersion(string name, int con_ver)
	{
		// A download is needed when the file is unknown or its recorded version is lower: with 3
		// stored, con_ver 3 returns false and 4 returns true.
		if(DictVersion.ContainsKey(name)==true)
		{
			DownloadFileVerInfo.Data data = DictVersion[name];

			if(con_ver <= data.version)
			{
				return false;
			}
		}

		return true;
	}

	// バージョン設定
	public void SetVersion(string name, int new_version)
    {
		if(DictVersion.ContainsKey(name)==true)
		{
			DownloadFileVerInfo.Data data = DictVersion[name];
			// The Data object is shared with DictVersion, so this updates the version CheckVersion
			// reads; its JSON text is then rebuilt from it.
			data.version = new_version;
            _DictVersionJson[name] = JsonMapper.ToJson(data);
		}
		else
		{
			DownloadFileVerInfo.Data data = new DownloadFileVerInfo.Data();
			data.file = name;
			data.version = new_version;
			DictVersion.Add(name, data);
			_DictVersionJson.Add(name, JsonMapper.ToJson(data));
		}

		try{
			// Every call rewrites the whole file. A failed save reaches the caller as an
			// exception, after the maps already hold the new version.
			Save();
		} catch (Exception e) {
			throw e;
		}
	}

	// バージョンファイルが存在するか
	public static bool ExistFileVersionSaveData()
	{
		return File.Exists(GetSaveFileName());
	}
}
