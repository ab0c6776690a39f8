/*
 * Loads the StageInfluenceParam table into STAGEINFLUENCEPARAM records, each with four eight-slot
 * int arrays around a few scalar ints, and returns single values by record number and slot. attach
 * validates the header with the 144-byte record size, then seeks to each record and has AttachData
 * read it; the array getters take an index from 0 to 7.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One StageInfluenceParam record (144 bytes), fields in file order; a string field holds the offset of its text.
	public struct STAGEINFLUENCEPARAM
	{
		public int effectLabel;
		public int gridRangeCanCcreate;
		public int[] toleranceAry;
		public int[] canDo;
		public int[] canDoByToleranc;
		public int teamTypeInPassed;
		public int passedTypeInPassed;
		public int[] aliveAry;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			effectLabel = r.ReadInt32();
			gridRangeCanCcreate = r.ReadInt32();
			// Layout is two ints, three eight-int arrays, two ints, then one eight-int array: 2 +
			// 24 + 2 + 8 = 36 ints, or 144 bytes.
			toleranceAry = new int[8];
			for (int k = 0; k < 8; k++) toleranceAry[k] = r.ReadInt32();
			canDo = new int[8];
			for (int k = 0; k < 8; k++) canDo[k] = r.ReadInt32();
			canDoByToleranc = new int[8];
			for (int k = 0; k < 8; k++) canDoByToleranc[k] = r.ReadInt32();
			// These two ints sit between the arrays at bytes 104 and 108, so the read order here
			// must match the file exactly.
			teamTypeInPassed = r.ReadInt32();
			passedTypeInPassed = r.ReadInt32();
			aliveAry = new int[8];
			for (int k = 0; k < 8; k++) aliveAry[k] = r.ReadInt32();
		}
	}

	public class StageInfluenceParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "StageInfluenceParam_accessor", 144);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				STAGEINFLUENCEPARAM rec = new STAGEINFLUENCEPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_effectLabel(int recordno) { return ((STAGEINFLUENCEPARAM)_table[recordno]).effectLabel; }
		public int get_gridRangeCanCcreate(int recordno) { return ((STAGEINFLUENCEPARAM)_table[recordno]).gridRangeCanCcreate; }
		/// <summary>
		/// An index outside 0 to 7 throws IndexOutOfRangeException; a bad recordno throws from the
		/// ArrayList indexer first.
		/// </summary>
		public int get_toleranceAry(int recordno, int index) { return ((STAGEINFLUENCEPARAM)_table[recordno]).toleranceAry[index]; }
		public int get_canDo(int recordno, int index) { return ((STAGEINFLUENCEPARAM)_table[recordno]).canDo[index]; }
		public int get_canDoByToleranc(int recordno, int index) { return ((STAGEINFLUENCEPARAM)_table[recordno]).canDoByToleranc[index]; }
		public int get_teamTypeInPassed(int recordno) { return ((STAGEINFLUENCEPARAM)_table[recordno]).teamTypeInPassed; }
		public int get_passedTypeInPassed(int recordno) { return ((STAGEINFLUENCEPARAM)_table[recordno]).passedTypeInPassed; }
		public int get_aliveAry(int recordno, int index) { return ((STAGEINFLUENCEPARAM)_table[recordno]).aliveAry[index]; }
	}
}
