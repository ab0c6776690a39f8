/*
 * Holds one battle unit's stats and serialises them as eleven 4-byte fields, 44 bytes in all, in
 * declaration order from id to criticalRatio. length, get and set each walk that same order, so
 * adding, removing or moving a field means changing all three together.
 */
namespace RPCMAIN
{
	#region 배틀 유닛에 대한 기본 정보
    public class RPC_BattleUnitClassBaseData
    {
		public int id;
		public int unitId;
		public int level; 
		public uint exp;
		public int hpBonus;
		public int atkBonus; 
		public int skillLevel;
		public uint weaponLevel;
		public int atkRatio;
		public int defRatio;
		public int criticalRatio; 

		public RPC_BattleUnitClassBaseData() {}
		public RPC_BattleUnitClassBaseData(
		int p_id, int p_unitId, int p_level, uint p_exp, int p_hpBonus, int p_atkBonus, int p_skillLevel, uint p_weaponLevel, int p_atkRatio, int p_defRatio, int p_criticalRatio)
		{
			id = p_id;
			unitId = p_unitId;
			level = p_level;
			exp = p_exp;
			hpBonus = p_hpBonus;
			atkBonus = p_atkBonus;
			skillLevel = p_skillLevel;
			weaponLevel = p_weaponLevel;
			atkRatio = p_atkRatio;
			defRatio = p_defRatio;
			criticalRatio = p_criticalRatio;
		}

		/// <summary>
		/// Copies every field from source, which gives an independent object because all the fields
		/// are values.
		/// </summary>
		public RPC_BattleUnitClassBaseData(RPC_BattleUnitClassBaseData source)
		{
			id = source.id;
			unitId = source.unitId;
			level = source.level;
			exp = source.exp;
			hpBonus = source.hpBonus;
			atkBonus = source.atkBonus;
			skillLevel = source.skillLevel;
			weaponLevel = source.weaponLevel;
			atkRatio = source.atkRatio;
			defRatio = source.defRatio;
			criticalRatio = source.criticalRatio;
		}

	#region RPC본체관련
		/// <summary>
		/// The size is fixed at 11 × 4 = 44 bytes and never reads source, so it does not change
		/// with field values.
		/// </summary>
		public static uint length(RPC_BattleUnitClassBaseData source)
		{
			// 본체 내용 길이 계산
			uint source_length = 0;
			
			source_length += 4;
			
			source_length += 4;
			
			source_length += 4;
			
			source_length += 4;
			
			source_length += 4;
			
			source_length += 4;
			
			source_length += 4;
			
			source_length += 4;
			
			source_length += 4;
			
			source_length += 4; source_length += 4;
			
			return source_length;
		}

		// endian변환을 걸어서 네트워크 통해 받은 것을 바꿔줌
		public static uint get(zalvano.EndianStream source, RPC_BattleUnitClassBaseData target)
		{
			// Reads straight into target's fields, so target must already be constructed; each
			// field adds 4, and the total is always 44.
			uint source_read = 0;

			source.get(out target.id); 
			source_read += 4;

			source.get(out target.unitId); 
			source_read += 4;

			source.get(out target.level); 
			source_read += 4;

			source.get(out target.exp); 
			source_read += 4;

			source.get(out target.hpBonus); 
			source_read += 4;

			source.get(out target.atkBonus); 
			source_read += 4;

			source.get(out target.skillLevel); 
			source_read += 4;

			source.get(out target.weaponLevel); 
			source_read += 4;

			source.get(out target.atkRatio); 
			source_read += 4;

			source.get(out target.defRatio); 
			source_read += 4;

			source.get(out target.criticalRatio); 
			source_read += 4;

			return source_read;
			
		}

		// endian변환을 걸어서 보낼 stream으로 변환시킴
		public static uint set(zalvano.EndianStream target, RPC_BattleUnitClassBaseData source)
		{
			// Writes the same eleven fields in the order get reads them, with exp and weaponLevel
			// as uint and the rest as int; the returned count is always 44.
			uint target_read = 0;
			
			target.put(source.id); 
			target_read += 4;
			
			target.put(source.unitId); 
			target_read += 4;
			
			target.put(source.level); 
			target_read += 4;
			
			target.put(source.exp); 
			target_read += 4;
			
			target.put(source.hpBonus); 
			target_read += 4;
			
			target.put(source.atkBonus); 
			target_read += 4;
			
			target.put(source.skillLevel); 
			target_read += 4;
			
			target.put(source.weaponLevel); 
			target_read += 4;
			
			target.put(source.atkRatio); 
			target_read += 4;
			
			target.put(source.defRatio); 
			target_read += 4;
			
			target.put(source.criticalRatio); 
			target_read += 4;
			

			return target_read;
		}

	#endregion // RPC본체관련
    }
	#endregion
}
