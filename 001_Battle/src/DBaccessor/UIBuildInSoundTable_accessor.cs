/**
 * @file	UIBuildInSoundTable_accessor.cs
 */

using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	/// <summary>
	/// Holds one UIBUILDINSOUNDTABLE per record, read from a fixed-size record area after the
	/// header; records are parsed once in attach.
	/// </summary>
	public class UIBuildInSoundTable_accessor : AccessorBase
	{
		// デフォルトコンストラクタ（データの読み込みを行わない）
		public UIBuildInSoundTable_accessor() { }
		// コンストラクタ（データの読み込みも行う）
		public UIBuildInSoundTable_accessor(byte[] buf)
		{
			attach(buf);
		}

		/// <summary>
		/// dataファイルとデータテーブルクラスの紐づけ
		/// 実際のデータの読み込みはここで行う
		/// </summary>
		/// <param name="buf">Buffering.</param>
		public override int attach(byte[] buf)
		{
			// ヘッダ情報をバッファに定義
			int result = _attach_header(buf, "UIBuildInSoundTable_accessor", 8);
			// A negative header result is passed straight back and leaves any earlier table
			// unchanged.
			if (result < 0)
				return result;

			// memory stream
			MemoryStream ms = new MemoryStream(buf);

			// データ部先頭位置計算
			int tableStartPosition = GetTableDataOffset();
			// 個々のデータのサイズ取得
			int tableSize = GetTableSize();
			// データ群が格納されたリスト
			_table = new ArrayList();
			// データ数量分回して 個々のデータをテーブル化
			for (int i = 0; i < GetSize(); ++i)
			{
				// テーブルデータ保持変数
				UIBUILDINSOUNDTABLE table;
				// A new struct per record so each list entry is filled independently.
				table = new UIBUILDINSOUNDTABLE();
				// データ位置にシーク
				ms.Seek(tableStartPosition, SeekOrigin.Begin);
				// バッファからバイナリで
				table.AttachData(ms, this);
				// リストに追加
				_table.Add(table);
				// 次のデータ位置に移動
				tableStartPosition += (int)tableSize;
			}
			// Zero records still succeed and leave an empty list.
			return 0;
		}

		// 個々のデータへのアクセス
		public UIBUILDINSOUNDTABLE this[int recordno]
		{
			get {
				try {
					// An index outside the list is caught here and returns default values instead
					// of throwing.
					return (UIBUILDINSOUNDTABLE)_table[recordno];
				} catch (Exception e) {
					Console.WriteLine(e);
					return default(UIBUILDINSOUNDTABLE);
				}
			}
		}


		// それぞれのフィールド情報へのアクセス機能
		/// <summary>
		/// サウンドIDを返す
		/// </summary>
		/// <returns>The sound identifier.</returns>
		/// <param name="recordno">Recordno.</param>
		public int get_soundId(int recordno)
		{
			// Unlike the indexer, this throws on a bad index.
			UIBUILDINSOUNDTABLE item = (UIBUILDINSOUNDTABLE)_table[recordno];
			return (item.soundId);
		}
		/// <summary>
		/// ラベル名
		/// </summary>
		/// <returns>The label name.</returns>
		/// <param name="recordno">Recordno.</param>
		public string get_labelName(int recordno)
		{
			UIBUILDINSOUNDTABLE item = (UIBUILDINSOUNDTABLE)_table[recordno];
			// labelName holds a string location, not the text; it is resolved through the base
			// class each call.
			return GetStringUTF16(item.labelName);	// 文字列データの位置から文字列を作成
		}


	}
}
