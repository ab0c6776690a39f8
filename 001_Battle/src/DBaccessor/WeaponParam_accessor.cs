/*
 * Loads the WeaponParam table into 136-byte WEAPONPARAM records and exposes each field by record
 * number. attach seeks to each record's start and has AttachData read it. weaponName is a text
 * offset resolved through GetStringUTF16, attackStartTime and attackIntervalTime are floats, and
 * needMoney and needElixir are runs of ten ints.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One WeaponParam record (136 bytes), fields in file order; a string field holds the offset of its text.
	public struct WEAPONPARAM
	{
		public int weaponName;
		public int weaponCategory;
		public int attackType;
		public int gunEmissionTypeLabel;
		public int attackScale;
		public int attackCount;
		public int[] attackRange;
		public float attackStartTime;
		public float attackIntervalTime;
		public int BulletParamLabel;
		public int AttackUnitVoiceIndex;
		public int sortOrder;
		public int[] needMoney;
		public int[] needElixir;

		/// <summary>
		/// Byte layout: attackRange (3 ints) at 24, the two floats at 36 and 40, BulletParamLabel
		/// at 44, AttackUnitVoiceIndex at 48, sortOrder at 52, needMoney at 56 and needElixir at
		/// 96, ending at 136. The stream must already be at the record start, and the reader is
		/// left open so attach can keep using the stream.
		/// </summary>
		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			weaponName = r.ReadInt32();
			weaponCategory = r.ReadInt32();
			attackType = r.ReadInt32();
			gunEmissionTypeLabel = r.ReadInt32();
			attackScale = r.ReadInt32();
			attackCount = r.ReadInt32();
			attackRange = new int[3];
			for (int k = 0; k < 3; k++) attackRange[k] = r.ReadInt32();
			attackStartTime = r.ReadSingle();
			attackIntervalTime = r.ReadSingle();
			BulletParamLabel = r.ReadInt32();
			AttackUnitVoiceIndex = r.ReadInt32();
			sortOrder = r.ReadInt32();
			needMoney = new int[10];
			for (int k = 0; k < 10; k++) needMoney[k] = r.ReadInt32();
			needElixir = new int[10];
			for (int k = 0; k < 10; k++) needElixir[k] = r.ReadInt32();
		}
	}

	public class WeaponParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// On a bad header the negative code is returned before _table is replaced. Otherwise
			// the GetSize() records are read at GetTableDataOffset() plus multiples of
			// GetTableSize(), and 0 is returned.
			int r = _attach_header(data, "WeaponParam_accessor", 136);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				WEAPONPARAM rec = new WEAPONPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_weaponName(int recordno) { return GetStringUTF16(((WEAPONPARAM)_table[recordno]).weaponName); }
		public int get_weaponCategory(int recordno) { return ((WEAPONPARAM)_table[recordno]).weaponCategory; }
		public int get_attackType(int recordno) { return ((WEAPONPARAM)_table[recordno]).attackType; }
		public int get_gunEmissionTypeLabel(int recordno) { return ((WEAPONPARAM)_table[recordno]).gunEmissionTypeLabel; }
		public int get_attackScale(int recordno) { return ((WEAPONPARAM)_table[recordno]).attackScale; }
		public int get_attackCount(int recordno) { return ((WEAPONPARAM)_table[recordno]).attackCount; }
		/// <summary>
		/// attackRange takes index 0 to 2, and needMoney and needElixir take 0 to 9. No getter
		/// checks its arguments, so a bad index throws IndexOutOfRangeException and a bad recordno
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public int get_attackRange(int recordno, int index) { return ((WEAPONPARAM)_table[recordno]).attackRange[index]; }
		public float get_attackStartTime(int recordno) { return ((WEAPONPARAM)_table[recordno]).attackStartTime; }
		public float get_attackIntervalTime(int recordno) { return ((WEAPONPARAM)_table[recordno]).attackIntervalTime; }
		public int get_BulletParamLabel(int recordno) { return ((WEAPONPARAM)_table[recordno]).BulletParamLabel; }
		public int get_AttackUnitVoiceIndex(int recordno) { return ((WEAPONPARAM)_table[recordno]).AttackUnitVoiceIndex; }
		public int get_sortOrder(int recordno) { return ((WEAPONPARAM)_table[recordno]).sortOrder; }
		public int get_needMoney(int recordno, int index) { return ((WEAPONPARAM)_table[recordno]).needMoney[index]; }
		public int get_needElixir(int recordno, int index) { return ((WEAPONPARAM)_table[recordno]).needElixir[index]; }
	}
}
