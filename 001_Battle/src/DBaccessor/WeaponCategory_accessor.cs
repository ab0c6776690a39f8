/*
 * Loads the WeaponCategory table into 56-byte WEAPONCATEGORY records and returns fields by record
 * number. attach seeks to each record and has AttachData read it. dependNodeName, barrelNodeName
 * and each entry of muzzleNodeNames hold text offsets that the getters turn into strings through
 * GetStringUTF16, while defaultScale is read as three floats.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One WeaponCategory record (56 bytes), fields in file order; a string field holds the offset of its text.
	public struct WEAPONCATEGORY
	{
		public int assetsBundleLabel;
		public int type;
		public int isReverseHand;
		public int[] playMotionType;
		public int dependNodeName;
		public float[] defaultScale;
		public int[] muzzleNodeNames;
		public int barrelNodeName;
		public int barrelRotationSoundId;
		public int weaponAnimatorType;

		/// <summary>
		/// Layout of the 56 bytes: playMotionType at 12, dependNodeName at 20, defaultScale at 24,
		/// muzzleNodeNames at 36, then barrelNodeName, barrelRotationSoundId and weaponAnimatorType
		/// at 44, 48 and 52. defaultScale is read with ReadSingle as 4-byte floats, so changing its
		/// type shifts every later field.
		/// </summary>
		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			assetsBundleLabel = r.ReadInt32();
			type = r.ReadInt32();
			isReverseHand = r.ReadInt32();
			playMotionType = new int[2];
			for (int k = 0; k < 2; k++) playMotionType[k] = r.ReadInt32();
			dependNodeName = r.ReadInt32();
			defaultScale = new float[3];
			for (int k = 0; k < 3; k++) defaultScale[k] = r.ReadSingle();
			muzzleNodeNames = new int[2];
			for (int k = 0; k < 2; k++) muzzleNodeNames[k] = r.ReadInt32();
			barrelNodeName = r.ReadInt32();
			barrelRotationSoundId = r.ReadInt32();
			weaponAnimatorType = r.ReadInt32();
		}
	}

	public class WeaponCategory_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// A negative result from _attach_header is passed back unchanged and nothing is
			// loaded; success returns 0.
			int r = _attach_header(data, "WeaponCategory_accessor", 56);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				WEAPONCATEGORY rec = new WEAPONCATEGORY();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_assetsBundleLabel(int recordno) { return ((WEAPONCATEGORY)_table[recordno]).assetsBundleLabel; }
		public int get_type(int recordno) { return ((WEAPONCATEGORY)_table[recordno]).type; }
		public int get_isReverseHand(int recordno) { return ((WEAPONCATEGORY)_table[recordno]).isReverseHand; }
		public int get_playMotionType(int recordno, int index) { return ((WEAPONCATEGORY)_table[recordno]).playMotionType[index]; }
		public string get_dependNodeName(int recordno) { return GetStringUTF16(((WEAPONCATEGORY)_table[recordno]).dependNodeName); }
		public float get_defaultScale(int recordno, int index) { return ((WEAPONCATEGORY)_table[recordno]).defaultScale[index]; }
		/// <summary>
		/// index picks one of the two muzzle offsets (0 or 1) before GetStringUTF16 decodes it.
		/// </summary>
		public string get_muzzleNodeNames(int recordno, int index) { return GetStringUTF16(((WEAPONCATEGORY)_table[recordno]).muzzleNodeNames[index]); }
		public string get_barrelNodeName(int recordno) { return GetStringUTF16(((WEAPONCATEGORY)_table[recordno]).barrelNodeName); }
		public int get_barrelRotationSoundId(int recordno) { return ((WEAPONCATEGORY)_table[recordno]).barrelRotationSoundId; }
		public int get_weaponAnimatorType(int recordno) { return ((WEAPONCATEGORY)_table[recordno]).weaponAnimatorType; }
	}
}
