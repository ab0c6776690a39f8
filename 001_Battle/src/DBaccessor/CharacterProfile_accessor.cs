/*
 * Loads 12-byte CharacterProfile records and returns a character name, an event atlas value and an
 * event base sprite by record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One CharacterProfile record (12 bytes), fields in file order; a string field holds the offset of its text.
	public struct CHARACTERPROFILE
	{
		public int charName;
		public int evtAtlas;
		public int evtBaseSprite;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			charName = r.ReadInt32();
			evtAtlas = r.ReadInt32();
			evtBaseSprite = r.ReadInt32();
		}
	}

	public class CharacterProfile_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// 12 equals the three 4-byte ints that AttachData reads.
			int r = _attach_header(data, "CharacterProfile_accessor", 12);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				CHARACTERPROFILE rec = new CHARACTERPROFILE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_charName(int recordno) { return GetStringUTF16(((CHARACTERPROFILE)_table[recordno]).charName); }
		/// <summary>
		/// evtAtlas is returned as the stored int, while charName and evtBaseSprite are offsets
		/// turned into text: the three fields are read the same way but served differently.
		/// </summary>
		public int get_evtAtlas(int recordno) { return ((CHARACTERPROFILE)_table[recordno]).evtAtlas; }
		public string get_evtBaseSprite(int recordno) { return GetStringUTF16(((CHARACTERPROFILE)_table[recordno]).evtBaseSprite); }
	}
}
