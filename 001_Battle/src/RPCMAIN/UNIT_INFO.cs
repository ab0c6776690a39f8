/*
 * Carries the full description of one unit: ids, name, level, an 8-byte playerAddr, experience,
 * bonuses, skill and weapon levels, ratios and unitCharaId. It also converts this data to and from
 * a zalvano.EndianStream. length, get and set walk the fields in one fixed order, with the name
 * encoded by zalvano.cRPC_ID's string helpers after the two leading ids. The copy constructor
 * copies every field one to one.
 */
using zalvano;

namespace RPCMAIN
{
	public class UNIT_INFO
	{
		public int unitDbId;

		public int unitId;

		public string unitName;
		/// <summary>
		/// This is a byte length paired with unitName. Serialization uses this value as given,
		/// without measuring the string.
		/// </summary>
		public uint unitName_strlen;

		public int level;

		/// <summary>
		/// This is the only 8-byte field. The rest are 4-byte ints or uints.
		/// </summary>
		public ulong playerAddr;

		public int id;

		public uint exp;

		public int hpBonus;

		public int atkBonus;

		public int skillLevel;

		public uint weaponLevel;

		public int atkRatio;

		public int defRatio;

		public int criticalRatio;

		public int unitCharaId;

		/// <summary>
		/// unitName starts empty, and every numeric field, including unitName_strlen, starts at 0.
		/// </summary>
		public UNIT_INFO ()
		{
			this.unitName = string.Empty;
		}

		/// <summary>
		/// The arguments are stored unchanged. The constructor does no range checks and does not
		/// match the name against its length.
		/// </summary>
		public UNIT_INFO (int _unitDbId, int _unitId, string _unitName , uint _unitName_strlen , int _level , ulong _playerAddr , int _id , uint _exp , int _hpBonus , int _atkBonus , int _skillLevel , uint _weaponLevel , int _atkRatio , int _defRatio , int _criticalRatio , int _unitCharaId )
		{
			this.unitDbId = _unitDbId;
			this.unitId = _unitId;
			this.unitName_strlen = _unitName_strlen;
			this.unitName = _unitName;
			this.level = _level;
			this.playerAddr = _playerAddr;
			this.id = _id;
			this.exp = _exp;
			this.hpBonus = _hpBonus;
			this.atkBonus = _atkBonus;
			this.skillLevel = _skillLevel;
			this.weaponLevel = _weaponLevel;
			this.atkRatio = _atkRatio;
			this.defRatio = _defRatio;
			this.criticalRatio = _criticalRatio;
			this.unitCharaId = _unitCharaId;
		}

		/// <summary>
		/// A shallow field-by-field copy. Because there are no nested objects, nothing else needs
		/// to be rebuilt.
		/// </summary>
		public UNIT_INFO (UNIT_INFO copy)
		{
			this.unitDbId = copy.unitDbId;
			this.unitId = copy.unitId;
			this.unitName_strlen = copy.unitName_strlen;
			this.unitName = copy.unitName;
			this.level = copy.level;
			this.playerAddr = copy.playerAddr;
			this.id = copy.id;
			this.exp = copy.exp;
			this.hpBonus = copy.hpBonus;
			this.atkBonus = copy.atkBonus;
			this.skillLevel = copy.skillLevel;
			this.weaponLevel = copy.weaponLevel;
			this.atkRatio = copy.atkRatio;
			this.defRatio = copy.defRatio;
			this.criticalRatio = copy.criticalRatio;
			this.unitCharaId = copy.unitCharaId;
		}

		/// <summary>
		/// Returns 64 bytes plus unitName_strlen: 8 for the two leading ids, 4 extra for the
		/// string, 4 for level, 8 for playerAddr and 40 for the ten 4-byte fields after it. A
		/// 6-byte name gives 70.
		/// </summary>
		public static uint length (UNIT_INFO param)
		{
			uint len = 0;

			len += 4; // for param.unitDbId
			len += 4; // for param.unitId
			// The string costs its stored length plus 4 bytes.
			len += param.unitName_strlen + 4; // for param.unitName_strlen
			len += 4; // for param.level
			len += 8; // for param.playerAddr
			len += 4; // for param.id
			len += 4; // for param.exp
			len += 4; // for param.hpBonus
			len += 4; // for param.atkBonus
			len += 4; // for param.skillLevel
			len += 4; // for param.weaponLevel
			len += 4; // for param.atkRatio
			len += 4; // for param.defRatio
			len += 4; // for param.criticalRatio
			len += 4; // for param.unitCharaId
			return len;
		}

		/// <summary>
		/// Reads into an existing instance in the order set writes, and returns the total bytes
		/// consumed.
		/// </summary>
		public static uint get (zalvano.EndianStream stream, UNIT_INFO param)
		{
			uint len = 0;

			stream.get (out param.unitDbId);
			len += 4;
			stream.get (out param.unitId);
			len += 4;

			// The string helper fills both unitName and unitName_strlen, and its return value is
			// added as the string's size.
			len += zalvano.cRPC_ID.GetStringFromStream (out param.unitName, stream, out param.unitName_strlen);
			stream.get (out param.level);
			len += 4;
			stream.get (out param.playerAddr);
			len += 8;
			stream.get (out param.id);
			len += 4;
			stream.get (out param.exp);
			len += 4;
			stream.get (out param.hpBonus);
			len += 4;
			stream.get (out param.atkBonus);
			len += 4;
			stream.get (out param.skillLevel);
			len += 4;
			stream.get (out param.weaponLevel);
			len += 4;
			stream.get (out param.atkRatio);
			len += 4;
			stream.get (out param.defRatio);
			len += 4;
			stream.get (out param.criticalRatio);
			len += 4;
			stream.get (out param.unitCharaId);
			len += 4;
			return len;
		}

		/// <summary>
		/// Writes every field in declaration order and returns the number of bytes written. The
		/// string is written with the stored unitName_strlen.
		/// </summary>
		public static uint set (zalvano.EndianStream stream, UNIT_INFO param)
		{
			uint len = 0;

			stream.put (param.unitDbId);
			len += 4;
			stream.put (param.unitId);
			len += 4;

			// The string sits between unitId and level. Moving it in set without moving it in get
			// and length would misalign every later field.
			len += zalvano.cRPC_ID.SetStringToStream (param.unitName, stream, param.unitName_strlen);

			stream.put (param.level);
			len += 4;
			stream.put (param.playerAddr);
			len += 8;
			stream.put (param.id);
			len += 4;
			stream.put (param.exp);
			len += 4;
			stream.put (param.hpBonus);
			len += 4;
			stream.put (param.atkBonus);
			len += 4;
			stream.put (param.skillLevel);
			len += 4;
			stream.put (param.weaponLevel);
			len += 4;
			stream.put (param.atkRatio);
			len += 4;
			stream.put (param.defRatio);
			len += 4;
			stream.put (param.criticalRatio);
			len += 4;
			stream.put (param.unitCharaId);
			len += 4;
			return len;
		}
	}
}
