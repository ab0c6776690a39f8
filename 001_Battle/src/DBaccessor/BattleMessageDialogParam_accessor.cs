/*
 * Loads BattleMessageDialogParam records, each an int label and a float display time, from a
 * binary table and returns their fields by record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One BattleMessageDialogParam record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct BATTLEMESSAGEDIALOGPARAM
	{
		public int displayDialogLabel;
		public float displayTime;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			// The reader is left undisposed because disposing a BinaryReader closes the shared
			// stream, which would make the next record's Seek throw.
			BinaryReader r = new BinaryReader(fs);
			displayDialogLabel = r.ReadInt32();
			displayTime = r.ReadSingle();
		}
	}

	public class BattleMessageDialogParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "BattleMessageDialogParam_accessor", 8);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				BATTLEMESSAGEDIALOGPARAM rec = new BATTLEMESSAGEDIALOGPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_displayDialogLabel(int recordno) { return ((BATTLEMESSAGEDIALOGPARAM)_table[recordno]).displayDialogLabel; }
		/// <summary>
		/// An out-of-range record number throws from the ArrayList indexer rather than returning a
		/// default.
		/// </summary>
		public float get_displayTime(int recordno) { return ((BATTLEMESSAGEDIALOGPARAM)_table[recordno]).displayTime; }
	}
}
