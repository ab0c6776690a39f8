/**
 * @file	UILoadItem_accessor.cs
 */

using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	/// <summary>
	/// Holds one UILOADITEM per record; the header call is given 20 where the sound table passes 8.
	/// </summary>
	public class UILoadItem_accessor : AccessorBase
	{
		// デフォルトコンストラクタ（データの読み込みを行わない）
		public UILoadItem_accessor() { }
		// コンストラクタ（データの読み込みも行う）
		public UILoadItem_accessor(byte[] buf)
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
			int result = _attach_header(buf, "UILoadItem_accessor", 20);
			// Returning early keeps the previous table when the header check fails.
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
				UILOADITEM table;
				// Records start at GetTableDataOffset and step by GetTableSize, so record i sits
				// at offset + i × size; with offset 32 and size 20, record 2 starts at 72.
				table = new UILOADITEM();
				// データ位置にシーク
				ms.Seek(tableStartPosition, SeekOrigin.Begin);
				// バッファからバイナリで
				table.AttachData(ms, this);
				// リストに追加
				_table.Add(table);
				// 次のデータ位置に移動
				tableStartPosition += (int)tableSize;
			}
			return 0;
		}

		// 個々のデータへのアクセス
		public UILOADITEM this[int recordno]
		{
			get {
				try {
					// Out-of-range indexes are logged and yield default(UILOADITEM) with zeroed
					// fields.
					return (UILOADITEM)_table[recordno];
				} catch (Exception e) {
					Console.WriteLine(e);
					return default(UILOADITEM);
				}
			}
		}

		// それぞれのフィールド情報へのアクセス機能
		/// <summary>
		/// ラベルID
		/// </summary>
		/// <param name="recordno">レコード番号 </param>
		public int get_LabelId(int recordno)
		{
			// The field getters cast directly and throw on an out-of-range index.
			UILOADITEM item = (UILOADITEM)_table[recordno];
			return (item.LabelId);
		}

		/// <summary>
		/// 生成したリソースラベルを１フレーム内でまとめて生成するかいなか
		/// </summary>
		/// <param name="recordno">レコード番号 </param>
		public int get_createAtOnce(int recordno)
		{
			UILOADITEM item = (UILOADITEM)_table[recordno];
			return (item.createAtOnce);
		}

		/// <summary>
		/// 読み込みフラグ
		/// </summary>
		/// <param name="recordno">レコード番号 </param>
		public int get_readFlg(int recordno)
		{
			UILOADITEM item = (UILOADITEM)_table[recordno];
			return (item.readFlg);
		}

		/// <summary>
		/// キャッシュ名のパス
		/// </summary>
		/// <param name="recordno">レコード番号 </param>
		public string get_cacheNamePath(int recordno)
		{
			UILOADITEM item = (UILOADITEM)_table[recordno];
			// cacheNamePath is a string location resolved to UTF-16 text on every call.
			return GetStringUTF16(item.cacheNamePath);	// 文字列データの位置から文字列を作成
		}

		/// <summary>
		/// パス変更の値
		/// </summary>
		/// <param name="recordno">レコード番号 </param>
		public int get_pathChange(int recordno)
		{
			UILOADITEM item = (UILOADITEM)_table[recordno];
			return (item.pathChange);
		}

	}
}
