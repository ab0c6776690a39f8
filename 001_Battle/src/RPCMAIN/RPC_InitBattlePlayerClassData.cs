/*
 * Carries one player's start-of-battle data: the player record, the leader unit's regist id, up to
 * two unit regist ids and a 64-bit result id. On the wire the order is player record, leader id,
 * list length, that many ids, then the 8-byte result id. The id array always has two slots, and
 * only the first initBattleUnitRegistIdList_len entries are sent.
 */
using System;

namespace RPCMAIN
{
	#region 배틀에 참여하는 플레이어의 초기화 정보
	    public class RPC_InitBattlePlayerClassData
    {
		public RPC_PlayerClassData playerClassData;

		// 시작할 때 리더로 인식시킬 배틀유닛의 레지스트 아이디
		public int initLeaderBattleUnitRegistId;
		
		public int[] initBattleUnitRegistIdList;
		public uint initBattleUnitRegistIdList_len;

		public ulong resultDataUId; // unsigned long long int in c

		/// <summary>
		/// Builds an empty player record and a two-slot id array so that get can fill this object
		/// in place.
		/// </summary>
		public RPC_InitBattlePlayerClassData() 
		{
			playerClassData = new RPC_PlayerClassData();

			initBattleUnitRegistIdList = new int[
				2];
		}
		
		/// <summary>
		/// Keeps the passed player record by reference. Ids beyond the given length are not copied,
		/// so with length 1 only the first id is taken and slot 1 stays 0. A length over 2 throws.
		/// </summary>
		public RPC_InitBattlePlayerClassData(
		RPC_PlayerClassData p_playerClassData, int p_initLeaderBattleUnitRegistId, int[] p_initBattleUnitRegistIdList, uint p_initBattleUnitRegistIdList_len, ulong p_resultDataUId)
		{
			playerClassData = p_playerClassData;

			initLeaderBattleUnitRegistId = p_initLeaderBattleUnitRegistId;

			initBattleUnitRegistIdList_len = p_initBattleUnitRegistIdList_len;
			if (p_initBattleUnitRegistIdList_len > 2)
			{
				throw new System.ArgumentOutOfRangeException("In RPC_InitBattlePlayerClassData Constructor(arg) : _initBattleUnitRegistIdList_len");
			}
			initBattleUnitRegistIdList = new int[
				2];
			for (uint i = 0; i < 2; i++)
			{
				if (i >= p_initBattleUnitRegistIdList_len)
					break;
				initBattleUnitRegistIdList[(int) i] = p_initBattleUnitRegistIdList[(int) i];
			}


			resultDataUId = p_resultDataUId;
		}

		/// <summary>
		/// Deep-copies the player record through its copy constructor, and copies only the counted
		/// ids into a new two-slot array.
		/// </summary>
		public RPC_InitBattlePlayerClassData(RPC_InitBattlePlayerClassData source)
		{
			playerClassData = new RPC_PlayerClassData(source.playerClassData);

			initLeaderBattleUnitRegistId = source.initLeaderBattleUnitRegistId;

			initBattleUnitRegistIdList_len = source.initBattleUnitRegistIdList_len;
			if (source.initBattleUnitRegistIdList_len > 2)
			{
				throw new System.ArgumentOutOfRangeException("In RPC_InitBattlePlayerClassData Constructor(copy) : initBattleUnitRegistIdList_len");
			}
			initBattleUnitRegistIdList = new int[
				2];
			for (uint i = 0; i < 2; i++)
			{
				if (i >= source.initBattleUnitRegistIdList_len)
					break;
				initBattleUnitRegistIdList[(int) i] = source.initBattleUnitRegistIdList[(int) i];
			}


			resultDataUId = source.resultDataUId;
		}

	#region RPC본체관련
		/// <summary>
		/// Example: a 5-byte name gives 13 bytes for the player record, plus 4 for the leader, 4
		/// for the length, 8 for two ids and 8 for the result id, 37 bytes in all.
		/// </summary>
		public static uint length(RPC_InitBattlePlayerClassData source)
		{
			// 본체 내용 길이 계산
			uint source_length = 0;
			
			source_length += RPC_PlayerClassData.length(source.playerClassData);

			source_length += 4;

			source_length += 4;
			source_length += 4 * source.initBattleUnitRegistIdList_len;

			source_length += 8;

			return source_length;
		}

		// endian변환을 걸어서 네트워크 통해 받은 것을 바꿔줌
		public static uint get(zalvano.EndianStream source, RPC_InitBattlePlayerClassData target)
		{
			// Fills playerClassData and the id array in place, so target must come from the empty
			// constructor. A length over 2 throws as soon as the length is read, before any id.
			uint source_read = 0;

			source_read += RPC_PlayerClassData.get(source, target.playerClassData);

			source.get(out target.initLeaderBattleUnitRegistId); 
			source_read += 4;


			source.get(out target.initBattleUnitRegistIdList_len); 
			source_read += 4;
			if (target.initBattleUnitRegistIdList_len > 2)
			{
				throw new System.ArgumentOutOfRangeException("In RPC_InitBattlePlayerClassData get : initBattleUnitRegistIdList_len");
			}
			for (uint i = 0; i < target.initBattleUnitRegistIdList_len; i++)
			{
				source.get(out target.initBattleUnitRegistIdList[(int) i]);
			}
			source_read += 4 * target.initBattleUnitRegistIdList_len;


			source.get(out target.resultDataUId); 
			source_read += 8; // unsigned long long int in c

			return source_read;
			
		}

		// endian변환을 걸어서 보낼 stream으로 변환시킴
		public static uint set(zalvano.EndianStream target, RPC_InitBattlePlayerClassData source)
		{
			// Writes as many ids as initBattleUnitRegistIdList_len says, so that field must match
			// the number of filled slots.
			uint target_read = 0;
			
			target_read += RPC_PlayerClassData.set(target, source.playerClassData);
			
			target.put(source.initLeaderBattleUnitRegistId); 
			target_read += 4;
			
			target.put(source.initBattleUnitRegistIdList_len); 
			target_read += 4;
	
			for (uint i = 0; i < source.initBattleUnitRegistIdList_len; i++)
			{
				target.put(source.initBattleUnitRegistIdList[(int) i]);
			}
			target_read += 4 * source.initBattleUnitRegistIdList_len;
			
			target.put((ulong) source.resultDataUId); 
			target_read += 8; // unsigned long long int in c
			

			return target_read;
		}

	#endregion // RPC본체관련
    }
	#endregion
}
