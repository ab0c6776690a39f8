/*
 * Loads the PvPMissionParam table into PVPMISSIONPARAM records, each with two five-slot int arrays
 * and a turn limit, and serves values by record number. attach must succeed before any getter is
 * called, because every getter indexes straight into _table.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One PvPMissionParam record (44 bytes), fields in file order; a string field holds the offset of its text.
	public struct PVPMISSIONPARAM
	{
		public int[] missionIdArray;
		public int[] activeUnitCount;
		public int limitTurnCount;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			missionIdArray = new int[5];
			for (int k = 0; k < 5; k++) missionIdArray[k] = r.ReadInt32();
			activeUnitCount = new int[5];
			for (int k = 0; k < 5; k++) activeUnitCount[k] = r.ReadInt32();
			// Read last, after the ten array ints, at byte 40 of the record.
			limitTurnCount = r.ReadInt32();
		}
	}

	public class PvPMissionParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "PvPMissionParam_accessor", 44);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				PVPMISSIONPARAM rec = new PVPMISSIONPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// The cast unboxes a copy of the record, but missionIdArray still refers to the array
		/// filled in attach; index runs from 0 to 4.
		/// </summary>
		public int get_missionIdArray(int recordno, int index) { return ((PVPMISSIONPARAM)_table[recordno]).missionIdArray[index]; }
		public int get_activeUnitCount(int recordno, int index) { return ((PVPMISSIONPARAM)_table[recordno]).activeUnitCount[index]; }
		public int get_limitTurnCount(int recordno) { return ((PVPMISSIONPARAM)_table[recordno]).limitTurnCount; }
	}
}
