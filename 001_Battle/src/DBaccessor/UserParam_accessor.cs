/*
 * Loads the UserParam table, whose 12-byte records are three ints (exMax, apMax, friendMax), and
 * returns each by record number. attach stops with the negative _attach_header code on a bad
 * header. Otherwise it seeks to each record, reads it with AttachData into _table and returns 0.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One UserParam record (12 bytes), fields in file order; a string field holds the offset of its text.
	public struct USERPARAM
	{
		public int exMax;
		public int apMax;
		public int friendMax;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			exMax = r.ReadInt32();
			apMax = r.ReadInt32();
			friendMax = r.ReadInt32();
		}
	}

	public class UserParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "UserParam_accessor", 12);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				USERPARAM rec = new USERPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// A recordno outside 0 to GetSize()-1 throws from the ArrayList.
		/// </summary>
		public int get_exMax(int recordno) { return ((USERPARAM)_table[recordno]).exMax; }
		public int get_apMax(int recordno) { return ((USERPARAM)_table[recordno]).apMax; }
		public int get_friendMax(int recordno) { return ((USERPARAM)_table[recordno]).friendMax; }
	}
}
