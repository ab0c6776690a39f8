/*
 * Turns a binary UnitParam table into UNITPARAM records and serves them by record number.
 * UnitParam_accessor.attach checks the header through _attach_header, then seeks to each record's
 * start and lets UNITPARAM.AttachData read its fields in file order into a struct that is boxed
 * into _table. The getters unbox a record on each call. Fields that hold text offsets are turned
 * into strings through GetStringUTF16, and the rest are returned raw. attach must succeed before
 * any getter is used.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One UnitParam record (312 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITPARAM
	{
		public int charaId;
		public int profile;
		public int type;
		public int rarity;
		public int limitRarity;
		public int levelMax;
		public int moveValue;
		public int charisma;
		public int unattributeType;
		public int unitModelRelatedLabel;
		public int unitCategoryLabel;
		public int atlasBundleLabel;
		public int faceAtlasLabel;
		public int faceIconName;
		public int SpriteName_Large;
		public int InGameCutinLabel;
		public int InGameCutinSprite;
		public int Skill;
		public int uniqueSkillExampleText;
		public int slotComboWeapon;
		/// <summary>
		/// AttachData allocates the arrays with fixed lengths (4, 3, 8, 16, 10, 10); before
		/// AttachData runs, as in default(UNITPARAM), they are null.
		/// </summary>
		public int[] weapons;
		public int[] ability;
		public int[] statusToleranceCorrectoins;
		public int evolutionUnit;
		public int evolutionType;
		public int ht_bonus_max;
		public int at_bonus_max;
		public int mat_hp_bonus;
		public int mat_atk_bonus;
		public int voice_group;
		public int[] unit_voices;
		public float[] weponlevelRatioMoney;
		public float[] weponlevelRatioelixir;

		/// <summary>
		/// Reads exactly 312 bytes from the stream's current position, so the caller must seek to
		/// the record start first. Byte offsets within the record are weapons at 80, ability at 96,
		/// statusToleranceCorrectoins at 108, evolutionUnit at 140, unit_voices at 168,
		/// weponlevelRatioMoney at 232 and weponlevelRatioelixir at 272. If the stream ends early,
		/// ReadInt32 or ReadSingle throws EndOfStreamException.
		/// </summary>
		public void AttachData(Stream fs, AccessorBase accessor)
		{
			// BinaryReader reads little-endian values. The reader is left undisposed because
			// disposing it would close the MemoryStream that attach reuses for the following
			// records.
			BinaryReader r = new BinaryReader(fs);
			charaId = r.ReadInt32();
			profile = r.ReadInt32();
			type = r.ReadInt32();
			rarity = r.ReadInt32();
			limitRarity = r.ReadInt32();
			levelMax = r.ReadInt32();
			moveValue = r.ReadInt32();
			charisma = r.ReadInt32();
			unattributeType = r.ReadInt32();
			unitModelRelatedLabel = r.ReadInt32();
			unitCategoryLabel = r.ReadInt32();
			atlasBundleLabel = r.ReadInt32();
			faceAtlasLabel = r.ReadInt32();
			faceIconName = r.ReadInt32();
			SpriteName_Large = r.ReadInt32();
			InGameCutinLabel = r.ReadInt32();
			InGameCutinSprite = r.ReadInt32();
			Skill = r.ReadInt32();
			uniqueSkillExampleText = r.ReadInt32();
			slotComboWeapon = r.ReadInt32();
			weapons = new int[4];
			for (int k = 0; k < 4; k++) weapons[k] = r.ReadInt32();
			ability = new int[3];
			for (int k = 0; k < 3; k++) ability[k] = r.ReadInt32();
			statusToleranceCorrectoins = new int[8];
			for (int k = 0; k < 8; k++) statusToleranceCorrectoins[k] = r.ReadInt32();
			evolutionUnit = r.ReadInt32();
			evolutionType = r.ReadInt32();
			ht_bonus_max = r.ReadInt32();
			at_bonus_max = r.ReadInt32();
			mat_hp_bonus = r.ReadInt32();
			mat_atk_bonus = r.ReadInt32();
			voice_group = r.ReadInt32();
			unit_voices = new int[16];
			for (int k = 0; k < 16; k++) unit_voices[k] = r.ReadInt32();
			weponlevelRatioMoney = new float[10];
			for (int k = 0; k < 10; k++) weponlevelRatioMoney[k] = r.ReadSingle();
			weponlevelRatioelixir = new float[10];
			for (int k = 0; k < 10; k++) weponlevelRatioelixir[k] = r.ReadSingle();
		}
	}

	public class UnitParam_accessor : AccessorBase
	{
		/// <summary>
		/// Returns the negative code from _attach_header unchanged on failure, otherwise 0. Record
		/// i is read at GetTableDataOffset() + i * GetTableSize(); for example, with a data offset
		/// of 64 and a stride of 312, record 2 starts at byte 688.
		/// </summary>
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "UnitParam_accessor", 312);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			// A fresh ArrayList replaces any earlier table, so calling attach again discards
			// previously loaded records.
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				UNITPARAM rec = new UNITPARAM();
				// Seeking per record keeps each read aligned to the table stride even if the
				// stride differs from the bytes AttachData consumes.
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// Unlike the get_ methods, any failure here, such as a bad record number or _table still
		/// null before attach, is printed to the console and answered with default(UNITPARAM),
		/// whose ints are 0 and arrays null. The result is an unboxed copy, so assigning its fields
		/// leaves the table unchanged, but its arrays are the same arrays the table holds.
		/// </summary>
		public UNITPARAM this[int recordno]
		{
			get
			{
				try { return (UNITPARAM)_table[recordno]; }
				catch (Exception e) { Console.WriteLine(e); return default(UNITPARAM); }
			}
		}

		/// <summary>
		/// These getters do no range checks: a bad recordno throws ArgumentOutOfRangeException from
		/// the ArrayList, and an unattached accessor throws NullReferenceException.
		/// </summary>
		public int get_charaId(int recordno) { return ((UNITPARAM)_table[recordno]).charaId; }
		public int profile(int recordno) { return ((UNITPARAM)_table[recordno]).profile; }
		public int get_type(int recordno) { return ((UNITPARAM)_table[recordno]).type; }
		public int get_rarity(int recordno) { return ((UNITPARAM)_table[recordno]).rarity; }
		public int get_limitRarity(int recordno) { return ((UNITPARAM)_table[recordno]).limitRarity; }
		public int get_levelMax(int recordno) { return ((UNITPARAM)_table[recordno]).levelMax; }
		public int get_moveValue(int recordno) { return ((UNITPARAM)_table[recordno]).moveValue; }
		public int get_charisma(int recordno) { return ((UNITPARAM)_table[recordno]).charisma; }
		public int get_unattributeType(int recordno) { return ((UNITPARAM)_table[recordno]).unattributeType; }
		public int get_unitCategoryLabel(int recordno) { return ((UNITPARAM)_table[recordno]).unitCategoryLabel; }
		public int get_atlasBundleLabel(int recordno) { return ((UNITPARAM)_table[recordno]).atlasBundleLabel; }
		public int get_faceAtlasLabel(int recordno) { return ((UNITPARAM)_table[recordno]).faceAtlasLabel; }
		/// <summary>
		/// The record holds only the int offset; each call passes it to GetStringUTF16 to get the
		/// text.
		/// </summary>
		public string get_faceIconName(int recordno) { return GetStringUTF16(((UNITPARAM)_table[recordno]).faceIconName); }
		public string get_SpriteName_Large(int recordno) { return GetStringUTF16(((UNITPARAM)_table[recordno]).SpriteName_Large); }
		public int get_InGameCutinLabel(int recordno) { return ((UNITPARAM)_table[recordno]).InGameCutinLabel; }
		public string get_InGameCutinSprite(int recordno) { return GetStringUTF16(((UNITPARAM)_table[recordno]).InGameCutinSprite); }
		public int get_Skill(int recordno) { return ((UNITPARAM)_table[recordno]).Skill; }
		public string get_uniqueSkillExampleText(int recordno) { return GetStringUTF16(((UNITPARAM)_table[recordno]).uniqueSkillExampleText); }
		public int get_slotComboWeapon(int recordno) { return ((UNITPARAM)_table[recordno]).slotComboWeapon; }
		public int get_weapons(int recordno, int index) { return ((UNITPARAM)_table[recordno]).weapons[index]; }
		public int get_ability(int recordno, int index) { return ((UNITPARAM)_table[recordno]).ability[index]; }
		public int get_statusToleranceCorrectoins(int recordno, int index) { return ((UNITPARAM)_table[recordno]).statusToleranceCorrectoins[index]; }
		public int get_evolutionUnit(int recordno) { return ((UNITPARAM)_table[recordno]).evolutionUnit; }
		public int get_evolutionType(int recordno) { return ((UNITPARAM)_table[recordno]).evolutionType; }
		public int get_ht_bonus_max(int recordno) { return ((UNITPARAM)_table[recordno]).ht_bonus_max; }
		public int get_at_bonus_max(int recordno) { return ((UNITPARAM)_table[recordno]).at_bonus_max; }
		public int get_mat_hp_bonus(int recordno) { return ((UNITPARAM)_table[recordno]).mat_hp_bonus; }
		public int get_mat_atk_bonus(int recordno) { return ((UNITPARAM)_table[recordno]).mat_atk_bonus; }
		public int get_voice_group(int recordno) { return ((UNITPARAM)_table[recordno]).voice_group; }
		public int get_unit_voices(int recordno, int index) { return ((UNITPARAM)_table[recordno]).unit_voices[index]; }
		public float get_weponlevelRatioMoney(int recordno, int index) { return ((UNITPARAM)_table[recordno]).weponlevelRatioMoney[index]; }
		public float get_weponlevelRatioelixir(int recordno, int index) { return ((UNITPARAM)_table[recordno]).weponlevelRatioelixir[index]; }
	}
}
