/*
 * Loads UnitModelRelatedParam records and returns each field by record number. A record holds an
 * int label, a four-slot int label array and another int label. Fourteen floats follow for shadow
 * offsets and scales and for unit position, rotation and scale. No field is a text offset, so
 * every getter returns the stored value. attach must succeed before any getter is used, since they
 * all index _table.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One UnitModelRelatedParam record (80 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITMODELRELATEDPARAM
	{
		/// <summary>
		/// Returned as a raw int by get_unitModelAssetBundleLabel, not resolved through
		/// GetStringUTF16.
		/// </summary>
		public int unitModelAssetBundleLabel;
		public int[] texFaceAssetBundleLabel;
		public int shadowAssetBundleLabel;
		/// <summary>
		/// The shadow offset has only Y and Z; the record holds no X value for it.
		/// </summary>
		public float shadowOffsetY;
		public float shadowOffsetZ;
		public float shadowLScaleX;
		public float shadowLScaleY;
		public float shadowLScaleZ;
		public float unitPositionX;
		public float unitPositionY;
		public float unitPositionZ;
		public float unitRotationX;
		public float unitRotationY;
		public float unitRotationZ;
		public float unitScaleX;
		public float unitScaleY;
		public float unitScaleZ;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			unitModelAssetBundleLabel = r.ReadInt32();
			// A new four-slot array is made for each record, so records never share
			// texFaceAssetBundleLabel; get_texFaceAssetBundleLabel takes an index from 0 to 3.
			texFaceAssetBundleLabel = new int[4];
			for (int k = 0; k < 4; k++) texFaceAssetBundleLabel[k] = r.ReadInt32();
			shadowAssetBundleLabel = r.ReadInt32();
			// The floats start at byte 24, after six ints, and run to byte 79: 6 × 4 + 14 × 4 =
			// 80.
			shadowOffsetY = r.ReadSingle();
			shadowOffsetZ = r.ReadSingle();
			shadowLScaleX = r.ReadSingle();
			shadowLScaleY = r.ReadSingle();
			shadowLScaleZ = r.ReadSingle();
			// Position, rotation and scale are each read as X, Y, Z in that order, so
			// unitRotationX sits at byte 56 and unitScaleX at byte 68.
			unitPositionX = r.ReadSingle();
			unitPositionY = r.ReadSingle();
			unitPositionZ = r.ReadSingle();
			unitRotationX = r.ReadSingle();
			unitRotationY = r.ReadSingle();
			unitRotationZ = r.ReadSingle();
			unitScaleX = r.ReadSingle();
			unitScaleY = r.ReadSingle();
			unitScaleZ = r.ReadSingle();
		}
	}

	public class UnitModelRelatedParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "UnitModelRelatedParam_accessor", 80);
			if (r < 0) return r;
			// A MemoryStream over the whole image lets attach seek to absolute offsets built from
			// GetTableDataOffset().
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				UNITMODELRELATEDPARAM rec = new UNITMODELRELATEDPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_unitModelAssetBundleLabel(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitModelAssetBundleLabel; }
		/// <summary>
		/// A recordno outside _table throws from the ArrayList indexer; an index outside 0 to 3
		/// throws IndexOutOfRangeException.
		/// </summary>
		public int get_texFaceAssetBundleLabel(int recordno, int index) { return ((UNITMODELRELATEDPARAM)_table[recordno]).texFaceAssetBundleLabel[index]; }
		public int get_shadowAssetBundleLabel(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).shadowAssetBundleLabel; }
		public float get_shadowOffsetY(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).shadowOffsetY; }
		public float get_shadowOffsetZ(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).shadowOffsetZ; }
		public float get_shadowLScaleX(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).shadowLScaleX; }
		public float get_shadowLScaleY(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).shadowLScaleY; }
		public float get_shadowLScaleZ(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).shadowLScaleZ; }
		public float get_unitPositionX(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitPositionX; }
		public float get_unitPositionY(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitPositionY; }
		public float get_unitPositionZ(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitPositionZ; }
		public float get_unitRotationX(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitRotationX; }
		public float get_unitRotationY(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitRotationY; }
		public float get_unitRotationZ(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitRotationZ; }
		public float get_unitScaleX(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitScaleX; }
		public float get_unitScaleY(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitScaleY; }
		public float get_unitScaleZ(int recordno) { return ((UNITMODELRELATEDPARAM)_table[recordno]).unitScaleZ; }
	}
}
