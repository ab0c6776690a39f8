/*
 * Loads records of ten ints each (40 bytes) from the CommonAbsoluteGridRange table and returns one
 * int at a time by record number and slot index.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One CommonAbsoluteGridRange record (40 bytes), fields in file order; a string field holds the offset of its text.
	public struct COMMONABSOLUTEGRIDRANGE
	{
		public int[] gridIntValue;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			// The slot count 10 matches the 40 passed to the header check; indexes 0 through 9 are
			// valid in the getter.
			gridIntValue = new int[10];
			for (int k = 0; k < 10; k++) gridIntValue[k] = r.ReadInt32();
		}
	}

	public class CommonAbsoluteGridRange_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "CommonAbsoluteGridRange_accessor", 40);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				COMMONABSOLUTEGRIDRANGE rec = new COMMONABSOLUTEGRIDRANGE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_gridIntValue(int recordno, int index) { return ((COMMONABSOLUTEGRIDRANGE)_table[recordno]).gridIntValue[index]; }
	}
}
