/*
 * Loads the ShopParam table into SHOPPARAM records and serves them by record number. Four of the
 * five fields are string offsets, so their getters go through GetStringUTF16; only limitNumber
 * comes back as a plain int.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One ShopParam record (20 bytes), fields in file order; a string field holds the offset of its text.
	public struct SHOPPARAM
	{
		/// <summary>
		/// Although named like an id, it is read as an offset and returned as text by
		/// get_product_id.
		/// </summary>
		public int product_id;
		public int GoodsName;
		public int GoodsDetail;
		public int text;
		public int limitNumber;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			product_id = r.ReadInt32();
			GoodsName = r.ReadInt32();
			GoodsDetail = r.ReadInt32();
			text = r.ReadInt32();
			limitNumber = r.ReadInt32();
		}
	}

	public class ShopParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// A negative header result is passed back to the caller before any record is read; 20
			// is the record size given to the check.
			int r = _attach_header(data, "ShopParam_accessor", 20);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				SHOPPARAM rec = new SHOPPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_product_id(int recordno) { return GetStringUTF16(((SHOPPARAM)_table[recordno]).product_id); }
		public string get_GoodsName(int recordno) { return GetStringUTF16(((SHOPPARAM)_table[recordno]).GoodsName); }
		public string get_GoodsDetail(int recordno) { return GetStringUTF16(((SHOPPARAM)_table[recordno]).GoodsDetail); }
		public string get_text(int recordno) { return GetStringUTF16(((SHOPPARAM)_table[recordno]).text); }
		public int get_limitNumber(int recordno) { return ((SHOPPARAM)_table[recordno]).limitNumber; }
	}
}
