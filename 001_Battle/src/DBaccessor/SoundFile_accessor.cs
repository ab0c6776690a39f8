/*
 * Loads SoundFile records, each pairing an unsigned group value with a cue text offset, and
 * returns them by record number once attach has succeeded.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One SoundFile record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct SOUNDFILE
	{
		public uint soundFileGroup;
		public int cue;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			// Read as unsigned, so values at or above 2^31 stay positive in get_soundFileGroup
			// instead of turning negative.
			soundFileGroup = r.ReadUInt32();
			cue = r.ReadInt32();
		}
	}

	public class SoundFile_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "SoundFile_accessor", 8);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				SOUNDFILE rec = new SOUNDFILE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public uint get_soundFileGroup(int recordno) { return ((SOUNDFILE)_table[recordno]).soundFileGroup; }
		/// <summary>
		/// cue holds an offset; the text comes from GetStringUTF16.
		/// </summary>
		public string get_cue(int recordno) { return GetStringUTF16(((SOUNDFILE)_table[recordno]).cue); }
	}
}
