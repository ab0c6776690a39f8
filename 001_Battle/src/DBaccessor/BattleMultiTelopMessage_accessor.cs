/*
 * Loads a table whose records hold one int text offset, and returns a record's message by passing
 * that offset to GetStringUTF16.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One BattleMultiTelopMessage record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct BATTLEMULTITELOPMESSAGE
	{
		public int message;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			message = r.ReadInt32();
		}
	}

	public class BattleMultiTelopMessage_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "BattleMultiTelopMessage_accessor", 4);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			// attach replaces any earlier table, so calling it again drops the records loaded
			// before.
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				BATTLEMULTITELOPMESSAGE rec = new BATTLEMULTITELOPMESSAGE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// Returns the resolved string, not the stored offset.
		/// </summary>
		public string get_message(int recordno) { return GetStringUTF16(((BATTLEMULTITELOPMESSAGE)_table[recordno]).message); }
	}
}
