/*
 * Turns the MissionUnitParam byte image into a list of MISSIONUNITPARAM records and serves their
 * abilities by record number and slot. attach checks the header first, then seeks to each record
 * and has AttachData read it; get_abilities only works after attach has returned 0.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One MissionUnitParam record (12 bytes), fields in file order; a string field holds the offset of its text.
	public struct MISSIONUNITPARAM
	{
		public int[] abilities;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			abilities = new int[3];
			// Three little-endian ints, 3 × 4 = 12 bytes, so get_abilities accepts slots 0 to 2
			// only.
			for (int k = 0; k < 3; k++) abilities[k] = r.ReadInt32();
		}
	}

	public class MissionUnitParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "MissionUnitParam_accessor", 12);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				MISSIONUNITPARAM rec = new MISSIONUNITPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_abilities(int recordno, int index) { return ((MISSIONUNITPARAM)_table[recordno]).abilities[index]; }
	}
}
