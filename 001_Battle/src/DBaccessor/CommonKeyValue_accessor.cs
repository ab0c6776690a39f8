/*
 * Loads a table whose records are a single int each and returns the value for a record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One CommonKeyValue record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct COMMONKEYVALUE
	{
		public int value_int;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			value_int = r.ReadInt32();
		}
	}

	public class CommonKeyValue_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// 4 is the record size: one ReadInt32.
			int r = _attach_header(data, "CommonKeyValue_accessor", 4);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				COMMONKEYVALUE rec = new COMMONKEYVALUE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// No key lookup happens here; the record number is the only way in, and a number at or
		/// past the record count throws.
		/// </summary>
		public int get_value_int(int recordno) { return ((COMMONKEYVALUE)_table[recordno]).value_int; }
	}
}
