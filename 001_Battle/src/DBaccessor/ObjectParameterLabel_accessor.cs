/*
 * Loads the ObjectParameterLabel table from a byte image into OBJECTPARAMETERLABEL records and
 * offers one getter per field. attach validates the header, then positions one shared MemoryStream
 * at each record and lets AttachData read nine ints; get_name resolves its stored int through
 * GetStringUTF16, and the other getters return raw ints.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One ObjectParameterLabel record (36 bytes), fields in file order; a string field holds the offset of its text.
	public struct OBJECTPARAMETERLABEL
	{
		/// <summary>
		/// Holds an offset, not text; read it through get_name.
		/// </summary>
		public int name;
		public int typeIndex;
		public int arrayIndex;
		public int defaultValue;
		public int bossFixedValue;
		public int minValue;
		public int maxValue;
		public int confirmType;
		public int uniqueHitEffectLabel;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			// The reader is not disposed, so the MemoryStream it wraps stays open for the next
			// record's read.
			BinaryReader r = new BinaryReader(fs);
			name = r.ReadInt32();
			typeIndex = r.ReadInt32();
			arrayIndex = r.ReadInt32();
			defaultValue = r.ReadInt32();
			bossFixedValue = r.ReadInt32();
			minValue = r.ReadInt32();
			maxValue = r.ReadInt32();
			confirmType = r.ReadInt32();
			uniqueHitEffectLabel = r.ReadInt32();
		}
	}

	public class ObjectParameterLabel_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// A negative header result goes back to the caller unchanged, and _table is not
			// touched; 36 is the record size handed to the check.
			int r = _attach_header(data, "ObjectParameterLabel_accessor", 36);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				OBJECTPARAMETERLABEL rec = new OBJECTPARAMETERLABEL();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				// The stride comes from GetTableSize(), not from 36, so record i starts at
				// GetTableDataOffset() + i × GetTableSize(); with a stride of 36, record 2 starts
				// 72 bytes past the table start.
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// The text is looked up on every call by passing the stored offset to GetStringUTF16.
		/// </summary>
		public string get_name(int recordno) { return GetStringUTF16(((OBJECTPARAMETERLABEL)_table[recordno]).name); }
		public int get_typeIndex(int recordno) { return ((OBJECTPARAMETERLABEL)_table[recordno]).typeIndex; }
		public int get_arrayIndex(int recordno) { return ((OBJECTPARAMETERLABEL)_table[recordno]).arrayIndex; }
		public int get_defaultValue(int recordno) { return ((OBJECTPARAMETERLABEL)_table[recordno]).defaultValue; }
		public int get_bossFixedValue(int recordno) { return ((OBJECTPARAMETERLABEL)_table[recordno]).bossFixedValue; }
		public int get_minValue(int recordno) { return ((OBJECTPARAMETERLABEL)_table[recordno]).minValue; }
		public int get_maxValue(int recordno) { return ((OBJECTPARAMETERLABEL)_table[recordno]).maxValue; }
		public int get_confirmType(int recordno) { return ((OBJECTPARAMETERLABEL)_table[recordno]).confirmType; }
		public int get_uniqueHitEffectLabel(int recordno) { return ((OBJECTPARAMETERLABEL)_table[recordno]).uniqueHitEffectLabel; }
	}
}
