/*
 * Loads the SkillCategory table into SKILLCATEGORY records and returns each field by record
 * number. attach checks the header, then for each of GetSize() records it seeks the shared stream
 * to that record's offset, lets AttachData read ten ints and one float, and appends the result to
 * _table. No field is a string offset, so every getter returns the stored value directly.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One SkillCategory record (44 bytes), fields in file order; a string field holds the offset of its text.
	public struct SKILLCATEGORY
	{
		public int skillType;
		public int targetCategory;
		public int targetUnitType;
		public int isActiveSelf;
		public int attackType;
		/// <summary>
		/// Sixth field, at byte 20, read with ReadSingle; reading it as an int would give the raw
		/// bit pattern instead of the number.
		/// </summary>
		public float attackIntervalTime;
		public int bulletId;
		public int effect;
		public int hitEffect;
		public int muzzleEffect;
		public int isUseStatusEffect;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			skillType = r.ReadInt32();
			targetCategory = r.ReadInt32();
			targetUnitType = r.ReadInt32();
			isActiveSelf = r.ReadInt32();
			attackType = r.ReadInt32();
			attackIntervalTime = r.ReadSingle();
			bulletId = r.ReadInt32();
			effect = r.ReadInt32();
			hitEffect = r.ReadInt32();
			muzzleEffect = r.ReadInt32();
			isUseStatusEffect = r.ReadInt32();
		}
	}

	public class SkillCategory_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "SkillCategory_accessor", 44);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			// GetSize() is evaluated again on every pass; with zero records the loop never runs,
			// _table stays an empty list, and attach still returns 0.
			for (int i = 0; i < GetSize(); i++)
			{
				SKILLCATEGORY rec = new SKILLCATEGORY();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_skillType(int recordno) { return ((SKILLCATEGORY)_table[recordno]).skillType; }
		public int get_targetCategory(int recordno) { return ((SKILLCATEGORY)_table[recordno]).targetCategory; }
		public int get_targetUnitType(int recordno) { return ((SKILLCATEGORY)_table[recordno]).targetUnitType; }
		public int get_isActiveSelf(int recordno) { return ((SKILLCATEGORY)_table[recordno]).isActiveSelf; }
		public int get_attackType(int recordno) { return ((SKILLCATEGORY)_table[recordno]).attackType; }
		/// <summary>
		/// Returns the float as read; no scaling happens here.
		/// </summary>
		public float get_attackIntervalTime(int recordno) { return ((SKILLCATEGORY)_table[recordno]).attackIntervalTime; }
		public int get_bulletId(int recordno) { return ((SKILLCATEGORY)_table[recordno]).bulletId; }
		public int get_effect(int recordno) { return ((SKILLCATEGORY)_table[recordno]).effect; }
		public int get_hitEffect(int recordno) { return ((SKILLCATEGORY)_table[recordno]).hitEffect; }
		public int get_muzzleEffect(int recordno) { return ((SKILLCATEGORY)_table[recordno]).muzzleEffect; }
		public int get_isUseStatusEffect(int recordno) { return ((SKILLCATEGORY)_table[recordno]).isUseStatusEffect; }
	}
}
