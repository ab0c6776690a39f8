/*
 * Loads the UnitStatusParam table into UNITSTATUSPARAM records, one 72-byte record per entry, and
 * exposes each field by record number. attach checks the header, then seeks to every record's
 * start and has AttachData read it into a struct stored in _table. get_name resolves its stored
 * offset through GetStringUTF16, and every other getter returns the raw int.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One UnitStatusParam record (72 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITSTATUSPARAM
	{
		public int name;
		public int type;
		public int correctionLabel;
		public int toleranceLabel;
		/// <summary>
		/// interferenceLabels and interferenceValues each hold two ints read back to back, so index
		/// 0 of one sits 8 bytes before index 0 of the other; their getters accept only index 0 or
		/// 1.
		/// </summary>
		public int[] interferenceLabels;
		public int[] interferenceValues;
		public int minActiveTurn;
		public int maxActiveTurn;
		public int confirmTeamType;
		public int priority;
		public int isCanAttack;
		public int isCanUseSkill;
		public int isUseMotion;
		public int moveValue;
		public int isUseIceModel;
		public int effectLabel;

		/// <summary>
		/// Consumes 72 bytes from the current position: four ints, then the two 2-int arrays ending
		/// at byte 32, then ten ints. The caller positions the stream, and the reader is not
		/// disposed because disposing it would close the shared stream.
		/// </summary>
		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			name = r.ReadInt32();
			type = r.ReadInt32();
			correctionLabel = r.ReadInt32();
			toleranceLabel = r.ReadInt32();
			interferenceLabels = new int[2];
			for (int k = 0; k < 2; k++) interferenceLabels[k] = r.ReadInt32();
			interferenceValues = new int[2];
			for (int k = 0; k < 2; k++) interferenceValues[k] = r.ReadInt32();
			minActiveTurn = r.ReadInt32();
			maxActiveTurn = r.ReadInt32();
			confirmTeamType = r.ReadInt32();
			priority = r.ReadInt32();
			isCanAttack = r.ReadInt32();
			isCanUseSkill = r.ReadInt32();
			isUseMotion = r.ReadInt32();
			moveValue = r.ReadInt32();
			isUseIceModel = r.ReadInt32();
			effectLabel = r.ReadInt32();
		}
	}

	public class UnitStatusParam_accessor : AccessorBase
	{
		/// <summary>
		/// Returns a negative _attach_header code untouched. Otherwise it replaces _table with all
		/// GetSize() records, reading record n at GetTableDataOffset() + n * GetTableSize(), and
		/// returns 0.
		/// </summary>
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "UnitStatusParam_accessor", 72);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				UNITSTATUSPARAM rec = new UNITSTATUSPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// No range checks: an unknown recordno throws from the ArrayList rather than returning a
		/// default.
		/// </summary>
		public string get_name(int recordno) { return GetStringUTF16(((UNITSTATUSPARAM)_table[recordno]).name); }
		public int get_type(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).type; }
		public int get_correctionLabel(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).correctionLabel; }
		public int get_toleranceLabel(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).toleranceLabel; }
		public int get_interferenceLabels(int recordno, int index) { return ((UNITSTATUSPARAM)_table[recordno]).interferenceLabels[index]; }
		public int get_interferenceValues(int recordno, int index) { return ((UNITSTATUSPARAM)_table[recordno]).interferenceValues[index]; }
		public int get_minActiveTurn(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).minActiveTurn; }
		public int get_maxActiveTurn(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).maxActiveTurn; }
		public int get_confirmTeamType(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).confirmTeamType; }
		public int get_priority(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).priority; }
		public int get_isCanAttack(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).isCanAttack; }
		public int get_isCanUseSkill(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).isCanUseSkill; }
		public int get_isUseMotion(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).isUseMotion; }
		public int get_moveValue(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).moveValue; }
		public int get_isUseIceModel(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).isUseIceModel; }
		public int get_effectLabel(int recordno) { return ((UNITSTATUSPARAM)_table[recordno]).effectLabel; }
	}
}
