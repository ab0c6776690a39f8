/*
 * Loads 52-byte BulletParam records from a binary table and gives each field by record number; the
 * three paired fields are fixed two-slot arrays read by index. Each record is thirteen 4-byte
 * values: four scalars, two muzzle labels, the rotate flag, two efficacy labels, two efficacy
 * values, the range label and the delay.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One BulletParam record (52 bytes), fields in file order; a string field holds the offset of its text.
	public struct BULLETPARAM
	{
		public int bulletType;
		public float bulletSpeed;
		public int bulletEffectLabel;
		public int hitEffectLabel;
		public int[] muzzleEffectLabel;
		public int isRotateMuzzleEffect;
		public int[] statusEfficacyLabels;
		public int[] statusEfficacyValues;
		public int surroundingAtkRangeLabel;
		public float surroundingAtkHitEffectDelayTime;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			bulletType = r.ReadInt32();
			bulletSpeed = r.ReadSingle();
			bulletEffectLabel = r.ReadInt32();
			hitEffectLabel = r.ReadInt32();
			// A new array is made for every record, so records never share their muzzle slots.
			muzzleEffectLabel = new int[2];
			for (int k = 0; k < 2; k++) muzzleEffectLabel[k] = r.ReadInt32();
			isRotateMuzzleEffect = r.ReadInt32();
			// Labels and values are read as separate runs of two, labels first, so the record
			// order is label 0, label 1, value 0, value 1 rather than interleaved pairs.
			statusEfficacyLabels = new int[2];
			for (int k = 0; k < 2; k++) statusEfficacyLabels[k] = r.ReadInt32();
			statusEfficacyValues = new int[2];
			for (int k = 0; k < 2; k++) statusEfficacyValues[k] = r.ReadInt32();
			surroundingAtkRangeLabel = r.ReadInt32();
			surroundingAtkHitEffectDelayTime = r.ReadSingle();
		}
	}

	public class BulletParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// 52 matches the bytes AttachData reads: 13 values of 4 bytes.
			int r = _attach_header(data, "BulletParam_accessor", 52);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				BULLETPARAM rec = new BULLETPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_bulletType(int recordno) { return ((BULLETPARAM)_table[recordno]).bulletType; }
		public float get_bulletSpeed(int recordno) { return ((BULLETPARAM)_table[recordno]).bulletSpeed; }
		public int get_bulletEffectLabel(int recordno) { return ((BULLETPARAM)_table[recordno]).bulletEffectLabel; }
		public int get_hitEffectLabel(int recordno) { return ((BULLETPARAM)_table[recordno]).hitEffectLabel; }
		/// <summary>
		/// index must be 0 or 1; anything else throws IndexOutOfRangeException from the array.
		/// </summary>
		public int get_muzzleEffectLabel(int recordno, int index) { return ((BULLETPARAM)_table[recordno]).muzzleEffectLabel[index]; }
		public int get_isRotateMuzzleEffect(int recordno) { return ((BULLETPARAM)_table[recordno]).isRotateMuzzleEffect; }
		public int get_statusEfficacyLabels(int recordno, int index) { return ((BULLETPARAM)_table[recordno]).statusEfficacyLabels[index]; }
		/// <summary>
		/// Entry k here goes with entry k of statusEfficacyLabels; both use the same index.
		/// </summary>
		public int get_statusEfficacyValues(int recordno, int index) { return ((BULLETPARAM)_table[recordno]).statusEfficacyValues[index]; }
		public int get_surroundingAtkRangeLabel(int recordno) { return ((BULLETPARAM)_table[recordno]).surroundingAtkRangeLabel; }
		public float get_surroundingAtkHitEffectDelayTime(int recordno) { return ((BULLETPARAM)_table[recordno]).surroundingAtkHitEffectDelayTime; }
	}
}
