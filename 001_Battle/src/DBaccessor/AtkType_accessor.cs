/*
 * Reads the AtkType table from a binary blob into a list of 8-byte ATKTYPE records and serves
 * their two int fields by record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One AtkType record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct ATKTYPE
	{
		public int order;
		public int isAbsorptionImpactEffect;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			order = r.ReadInt32();
			isAbsorptionImpactEffect = r.ReadInt32();
		}
	}

	public class AtkType_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// A negative header result is passed back at once and no table is built.
			int r = _attach_header(data, "AtkType_accessor", 8);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				ATKTYPE rec = new ATKTYPE();
				// Each record is sought separately, so record 3 starts 3 × GetTableSize() bytes
				// past GetTableDataOffset(), whatever the previous read consumed.
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_order(int recordno) { return ((ATKTYPE)_table[recordno]).order; }
		public int get_isAbsorptionImpactEffect(int recordno) { return ((ATKTYPE)_table[recordno]).isAbsorptionImpactEffect; }
	}
}
