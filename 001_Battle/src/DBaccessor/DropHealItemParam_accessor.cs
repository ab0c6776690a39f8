/*
 * Loads DropHealItemParam records of one int label each from a binary table and returns the label
 * for a record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One DropHealItemParam record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct DROPHEALITEMPARAM
	{
		public int uiParamLabel;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			// The label is kept as a raw int, not a text offset, so the getter returns it
			// unresolved.
			uiParamLabel = r.ReadInt32();
		}
	}

	public class DropHealItemParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "DropHealItemParam_accessor", 4);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			// _table is replaced only after the header check passes.
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				DROPHEALITEMPARAM rec = new DROPHEALITEMPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_uiParamLabel(int recordno) { return ((DROPHEALITEMPARAM)_table[recordno]).uiParamLabel; }
	}
}
