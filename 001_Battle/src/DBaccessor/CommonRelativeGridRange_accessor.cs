/*
 * Loads records of fifteen ints each (60 bytes) from the CommonRelativeGridRange table and returns
 * one int by record number and slot index.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One CommonRelativeGridRange record (60 bytes), fields in file order; a string field holds the offset of its text.
	public struct COMMONRELATIVEGRIDRANGE
	{
		public int[] gridIntValue;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			// Fifteen 4-byte reads give the 60 bytes named in the header check.
			gridIntValue = new int[15];
			for (int k = 0; k < 15; k++) gridIntValue[k] = r.ReadInt32();
		}
	}

	public class CommonRelativeGridRange_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "CommonRelativeGridRange_accessor", 60);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				COMMONRELATIVEGRIDRANGE rec = new COMMONRELATIVEGRIDRANGE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// Valid slot indexes run from 0 to 14; 15 or more throws IndexOutOfRangeException.
		/// </summary>
		public int get_gridIntValue(int recordno, int index) { return ((COMMONRELATIVEGRIDRANGE)_table[recordno]).gridIntValue[index]; }
	}
}
