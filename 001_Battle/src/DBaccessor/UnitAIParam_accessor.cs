/*
 * Loads UnitAIParam records, each a single script name text offset, and returns the name for a
 * record number through GetStringUTF16 once attach has succeeded.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One UnitAIParam record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITAIPARAM
	{
		public int scriptName;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			scriptName = r.ReadInt32();
		}
	}

	public class UnitAIParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "UnitAIParam_accessor", 4);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				UNITAIPARAM rec = new UNITAIPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				// If GetTableSize() returns 4, record 3 starts 12 bytes past GetTableDataOffset().
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_scriptName(int recordno) { return GetStringUTF16(((UNITAIPARAM)_table[recordno]).scriptName); }
	}
}
