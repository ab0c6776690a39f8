/*
 * Loads EventCategoryType records, each holding one text offset, and returns the campaign name
 * text for a record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One EventCategoryType record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct EVENTCATEGORYTYPE
	{
		public int campaignName;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			campaignName = r.ReadInt32();
		}
	}

	public class EventCategoryType_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "EventCategoryType_accessor", 4);
			if (r < 0) return r;
			// The MemoryStream wraps the given byte array without copying it, so offsets from
			// GetTableDataOffset index straight into data.
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				EVENTCATEGORYTYPE rec = new EVENTCATEGORYTYPE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// A bad record number throws before GetStringUTF16 is reached.
		/// </summary>
		public string get_campaignName(int recordno) { return GetStringUTF16(((EVENTCATEGORYTYPE)_table[recordno]).campaignName); }
	}
}
