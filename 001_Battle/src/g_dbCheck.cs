/*
 * Keeps encrypted copies of the loaded tables whose paths end in one of three names, one entry per
 * file name. Initialize must run before Add or Reload, because the collections start as null.
 * Reload decrypts each entry, records its path, MD5 hash and size, attaches it again to its
 * accessor, and then queues it anew through Add, which encrypts it again. The getters return the
 * live lists that the next Reload clears and refills.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

using UnityEngine;

using DBaccessor;

public static class g_dbCheck
{
	private static string[] _dbCheckTarget = { "/UnitParam.bytes", "/WeaponParam.bytes", "/SkillParam.bytes" };

	private static Dictionary<string, CHECK_DATA> _queue;
	private static List<string> _filenames;
	private static List<string> _hash;
	private static List<uint> _filesize;

	private struct CHECK_DATA
	{
		public string _dbName;
		public DBaccessor.AccessorBase _accessor;
		public byte[] _data;

		public CHECK_DATA(string dbName, DBaccessor.AccessorBase accessor, byte[] data)
		{
			_dbName = dbName;
			_accessor = accessor;
			_data = data;
		}
	};


	public static void Initialize()
	{
		_queue = new Dictionary<string, CHECK_DATA>();

		_filenames = new List<string>();
		_hash = new List<string>();
		_filesize = new List<uint>();
	}

	public static void Add(string dbName, DBaccessor.AccessorBase accessor, byte[] data)
	{
		// 不正チェック対象のデータかをチェック.
		bool isTarget = false;
		for (int i = 0; i < _dbCheckTarget.Length; i++)
		{
			if (dbName.Contains(_dbCheckTarget[i]))
			{
				isTarget = true;
			}
		}

		if (!isTarget)
		{
			return;
		}

		// データの暗号化.
		byte[] encData = TBassetBundleHandle.EncryptData(data);

		CHECK_DATA checkData = new CHECK_DATA(dbName, accessor, encData);

		// The key is the part after the last slash, so "/table/UnitParam.bytes" becomes
		// "UnitParam.bytes", and adding it again replaces the earlier entry.
		int index = dbName.LastIndexOf('/') + 1;
		string substr = dbName.Substring(index, dbName.Length - index);

		if (_queue.ContainsKey(substr))
		{
			_queue.Remove(substr);
		}
		_queue.Add(substr, checkData);
	}

	private static string GetHash(MD5 md5Hash, byte[] input)
	{
		// バイト配列を渡し、ハッシュを計算.
		byte[] data = md5Hash.ComputeHash(input);

		// バイト配列を16進数文字列に変換.
		StringBuilder sBuilder = new StringBuilder();
		for (int i = 0; i < data.Length; i++)
		{
			// "x2" gives two lowercase hex digits per byte, so a 16-byte MD5 becomes a
			// 32-character string.
			sBuilder.Append(data[i].ToString("x2"));
		}

		return sBuilder.ToString();
	}


	public static string CalcHash(byte[] input)
	{
		string hash = string.Empty;

		// ハッシュ値を算出.
		using (MD5 md5Hash = MD5.Create())
		{
			hash = GetHash(md5Hash, input);
		}

		return hash;
	}

	public static void Reload()
	{
		_filenames.Clear();
		_hash.Clear();
		_filesize.Clear();

		// キューが回っている間にリロードするとエラーになるためローカルのリストに移し替えた上で処理をする.
		CHECK_DATA[] list = new CHECK_DATA[_queue.Count];
		int index = 0;

		foreach (KeyValuePair<string, CHECK_DATA> pair in _queue)
		{
			// ダウンロードデータの復号化を実行.
			byte[] decData = TBassetBundleHandle.DecryptData(pair.Value._data);

			_filenames.Add("/table/" + pair.Key);
			// The hash and size are taken from the decrypted bytes, not from the encrypted copy
			// that is stored.
			_hash.Add(CalcHash(decData));
			_filesize.Add((uint)decData.Length);

			pair.Value._accessor.attach(decData);

			list[index]._dbName = pair.Value._dbName;
			list[index]._accessor = pair.Value._accessor;
			list[index]._data = decData;

			index++;
		}
		_queue.Clear();

		// Add receives the decrypted data copied into list, so each entry is encrypted again as it
		// is queued.
		for (index = 0; index < list.Length; index++)
		{
			g_dbCheck.Add(list[index]._dbName, list[index]._accessor, list[index]._data);
		}
	}

	public static List<string> GetFileName()
	{
		return _filenames;
	}

	public static List<string> GetHash()
	{
		return _hash;
	}

	public static List<uint> GetFileSize()
	{
		return _filesize;
	}
}
