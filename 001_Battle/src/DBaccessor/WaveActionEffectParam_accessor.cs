/*
 * Loads the WaveActionEffectParam table, where each 4-byte record is a single int effectLabel, and
 * returns that int by record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One WaveActionEffectParam record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct WAVEACTIONEFFECTPARAM
	{
		public int effectLabel;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			effectLabel = r.ReadInt32();
		}
	}

	public class WaveActionEffectParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// Returns the negative _attach_header code on a bad header. Otherwise it reads
			// GetSize() records, seeking to GetTableDataOffset() + i * GetTableSize() before each,
			// and returns 0.
			int r = _attach_header(data, "WaveActionEffectParam_accessor", 4);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				WAVEACTIONEFFECTPARAM rec = new WAVEACTIONEFFECTPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_effectLabel(int recordno) { return ((WAVEACTIONEFFECTPARAM)_table[recordno]).effectLabel; }
	}
}
