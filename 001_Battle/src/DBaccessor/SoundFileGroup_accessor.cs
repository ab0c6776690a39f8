/*
 * Loads SoundFileGroup records, each holding a cue sheet text offset and a path type int, and
 * returns them by record number. get_cueSheet resolves the offset through GetStringUTF16, while
 * get_pathType returns the int.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One SoundFileGroup record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct SOUNDFILEGROUP
	{
		public int cueSheet;
		public int pathType;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			cueSheet = r.ReadInt32();
			pathType = r.ReadInt32();
		}
	}

	public class SoundFileGroup_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "SoundFileGroup_accessor", 8);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				SOUNDFILEGROUP rec = new SOUNDFILEGROUP();
				// Seeking before each read makes every record start exactly at its computed
				// offset, wherever the previous AttachData left the stream position.
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_cueSheet(int recordno) { return GetStringUTF16(((SOUNDFILEGROUP)_table[recordno]).cueSheet); }
		public int get_pathType(int recordno) { return ((SOUNDFILEGROUP)_table[recordno]).pathType; }
	}
}
