/*
 * Loads a table of fixed chat phrases, one text offset per 4-byte record, and returns the phrase
 * text for a record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One MissionMultiChatFixedPhrase record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct MISSIONMULTICHATFIXEDPHRASE
	{
		public int text;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			text = r.ReadInt32();
		}
	}

	public class MissionMultiChatFixedPhrase_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "MissionMultiChatFixedPhrase_accessor", 4);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			// Record positions are computed, not read in sequence: each loop pass seeks to offset,
			// which then grows by GetTableSize().
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				MISSIONMULTICHATFIXEDPHRASE rec = new MISSIONMULTICHATFIXEDPHRASE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// Record numbers start at 0 and stay below the count that GetSize() reported during
		/// attach.
		/// </summary>
		public string get_text(int recordno) { return GetStringUTF16(((MISSIONMULTICHATFIXEDPHRASE)_table[recordno]).text); }
	}
}
