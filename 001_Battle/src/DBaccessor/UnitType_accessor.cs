/*
 * Reads the UnitType table into 100-byte UNITTYPE records and offers per-field getters by record
 * number. attach walks the records from GetTableDataOffset() in steps of GetTableSize(), seeking
 * before each AttachData call. typeName, subIconSpriteName and unitInfoIconSpriteName are text
 * offsets that the getters resolve through GetStringUTF16.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One UnitType record (100 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITTYPE
	{
		public int typeName;
		public int[] color;
		public int composeOrder;
		public int unitParamIndex;
		public int[] attackCorrections;
		public int[] hitRateCorrections;
		public int subIconSpriteName;
		public int unitInfoIconSpriteName;

		/// <summary>
		/// Field offsets inside the 100 bytes are color at 4, composeOrder at 20, unitParamIndex at
		/// 24, attackCorrections at 28, hitRateCorrections at 60, and the two sprite-name offsets
		/// at 92 and 96.
		/// </summary>
		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			typeName = r.ReadInt32();
			color = new int[4];
			for (int k = 0; k < 4; k++) color[k] = r.ReadInt32();
			composeOrder = r.ReadInt32();
			unitParamIndex = r.ReadInt32();
			attackCorrections = new int[8];
			for (int k = 0; k < 8; k++) attackCorrections[k] = r.ReadInt32();
			hitRateCorrections = new int[8];
			for (int k = 0; k < 8; k++) hitRateCorrections[k] = r.ReadInt32();
			subIconSpriteName = r.ReadInt32();
			unitInfoIconSpriteName = r.ReadInt32();
		}
	}

	public class UnitType_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// A negative header result is returned before _table is touched; success returns 0.
			int r = _attach_header(data, "UnitType_accessor", 100);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				UNITTYPE rec = new UNITTYPE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_typeName(int recordno) { return GetStringUTF16(((UNITTYPE)_table[recordno]).typeName); }
		/// <summary>
		/// The array getters take index 0 to 3 for color and 0 to 7 for the two correction arrays;
		/// any other index throws.
		/// </summary>
		public int get_color(int recordno, int index) { return ((UNITTYPE)_table[recordno]).color[index]; }
		public int get_composeOrder(int recordno) { return ((UNITTYPE)_table[recordno]).composeOrder; }
		public int get_unitParamIndex(int recordno) { return ((UNITTYPE)_table[recordno]).unitParamIndex; }
		public int get_attackCorrections(int recordno, int index) { return ((UNITTYPE)_table[recordno]).attackCorrections[index]; }
		public int get_hitRateCorrections(int recordno, int index) { return ((UNITTYPE)_table[recordno]).hitRateCorrections[index]; }
		public string get_subIconSpriteName(int recordno) { return GetStringUTF16(((UNITTYPE)_table[recordno]).subIconSpriteName); }
		public string get_unitInfoIconSpriteName(int recordno) { return GetStringUTF16(((UNITTYPE)_table[recordno]).unitInfoIconSpriteName); }
	}
}
