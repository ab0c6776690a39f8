/*
 * Pairs a unit's regist id with the player slot that controls it at the start of a co-op battle.
 * The pair is serialised as 8 bytes: a 4-byte int, then the slot as a 4-byte unsigned value
 * through its enum helper.
 */
namespace RPCMAIN
{
	#region 초기화 배틀 유닛 정보 1개 당 어떠한 플레이어가 조종하고 있는지에 대한 정보
		public class RPC_InitCoOpBattleDataPerInitBattleUnitClassData
    {
		public int severUnitRegistId;
		public RPC_BATTLE_PLAYER_REGIST_ID_ENUM initControlBattlePlayerRegistId;		
		public RPC_InitCoOpBattleDataPerInitBattleUnitClassData() {}
		public RPC_InitCoOpBattleDataPerInitBattleUnitClassData(int p_severUnitRegistId, RPC_BATTLE_PLAYER_REGIST_ID_ENUM p_initControlBattlePlayerRegistId)
		{
			severUnitRegistId = p_severUnitRegistId;
			initControlBattlePlayerRegistId = p_initControlBattlePlayerRegistId;
		}

		public RPC_InitCoOpBattleDataPerInitBattleUnitClassData(RPC_InitCoOpBattleDataPerInitBattleUnitClassData source)
		{
			severUnitRegistId = source.severUnitRegistId;
			initControlBattlePlayerRegistId = source.initControlBattlePlayerRegistId;
		}

	#region RPC본체관련
		/// <summary>
		/// Both sizes are fixed at 4, so the total is 8 whatever source holds; the 4 for the slot
		/// must match what the enum helper returns.
		/// </summary>
		public static uint length(RPC_InitCoOpBattleDataPerInitBattleUnitClassData source)
		{
			// 본체 내용 길이 계산
			uint source_length = 0;
			
			source_length += 4;
			
			source_length += 4;

			return source_length;
		}

		// endian변환을 걸어서 네트워크 통해 받은 것을 바꿔줌
		public static uint get(zalvano.EndianStream source, RPC_InitCoOpBattleDataPerInitBattleUnitClassData target)
		{
			// A slot value outside 0 to 3 is accepted as read, because the enum helper casts
			// without checking.
			uint source_read = 0;

			source.get(out target.severUnitRegistId); 
			source_read += 4;

			source_read += HelperRPC_BATTLE_PLAYER_REGIST_ID_ENUM.get(source, out target.initControlBattlePlayerRegistId);

			return source_read;
			
		}

		// endian변환을 걸어서 보낼 stream으로 변환시킴
		public static uint set(zalvano.EndianStream target, RPC_InitCoOpBattleDataPerInitBattleUnitClassData source)
		{
			// Writes in the same order get reads: the id first, then the slot.
			uint target_read = 0;
			
			target.put(source.severUnitRegistId); 
			target_read += 4;
			
			target_read += HelperRPC_BATTLE_PLAYER_REGIST_ID_ENUM.set(target, source.initControlBattlePlayerRegistId);
			

			return target_read;
		}

	#endregion // RPC본체관련
    }
	#endregion
}
