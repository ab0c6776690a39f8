/*
 * Loads 24-byte ItemParam records of six ints and returns them by record number; Name and
 * IconSpriteName are text offsets resolved through GetStringUTF16, while the conversion fields and
 * Limit come back as stored ints.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One ItemParam record (24 bytes), fields in file order; a string field holds the offset of its text.
	public struct ITEMPARAM
	{
		public int Name;
		public int IconSpriteName;
		public int ConvertedItem;
		public int Convert_BeforeNum;
		public int Convert_AfterNum;
		public int Limit;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			// Each read takes 4 bytes, so reordering these lines would shift every later field by
			// that much.
			Name = r.ReadInt32();
			IconSpriteName = r.ReadInt32();
			ConvertedItem = r.ReadInt32();
			Convert_BeforeNum = r.ReadInt32();
			Convert_AfterNum = r.ReadInt32();
			Limit = r.ReadInt32();
		}
	}

	public class ItemParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// 24 is six ReadInt32 calls.
			int r = _attach_header(data, "ItemParam_accessor", 24);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				ITEMPARAM rec = new ITEMPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_Name(int recordno) { return GetStringUTF16(((ITEMPARAM)_table[recordno]).Name); }
		public string get_IconSpriteName(int recordno) { return GetStringUTF16(((ITEMPARAM)_table[recordno]).IconSpriteName); }
		public int get_ConvertedItem(int recordno) { return ((ITEMPARAM)_table[recordno]).ConvertedItem; }
		/// <summary>
		/// Convert_BeforeNum and Convert_AfterNum have separate getters; nothing here relates the
		/// two numbers or checks them against Limit.
		/// </summary>
		public int get_Convert_BeforeNum(int recordno) { return ((ITEMPARAM)_table[recordno]).Convert_BeforeNum; }
		public int get_Convert_AfterNum(int recordno) { return ((ITEMPARAM)_table[recordno]).Convert_AfterNum; }
		public int get_Limit(int recordno) { return ((ITEMPARAM)_table[recordno]).Limit; }
	}
}
