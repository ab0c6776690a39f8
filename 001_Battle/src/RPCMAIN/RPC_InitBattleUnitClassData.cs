/*
 * Wraps one RPC_BattleUnitClassBaseData as a unit's start data. length, get and set only forward
 * to the wrapped record, so the wire form is that record's 44 bytes.
 */
namespace RPCMAIN
{
	#region 배틀 유닛 초기화 내용
	    public class RPC_InitBattleUnitClassData
    {
		
		public RPC_BattleUnitClassBaseData battleUnitClassBaseData; 

		public RPC_InitBattleUnitClassData() 
		{
			battleUnitClassBaseData = new RPC_BattleUnitClassBaseData();

		}
		
		/// <summary>
		/// Stores the given record by reference, while the copy constructor builds a separate copy.
		/// </summary>
		public RPC_InitBattleUnitClassData(
		RPC_BattleUnitClassBaseData p_battleUnitClassBaseData)
		{
			battleUnitClassBaseData = p_battleUnitClassBaseData;
		}

		public RPC_InitBattleUnitClassData(RPC_InitBattleUnitClassData source)
		{
			battleUnitClassBaseData = new RPC_BattleUnitClassBaseData(source.battleUnitClassBaseData);
		}

	#region RPC본체관련
		public static uint length(RPC_InitBattleUnitClassData source)
		{
			// 본체 내용 길이 계산
			uint source_length = 0;
			
			source_length += RPC_BattleUnitClassBaseData.length(source.battleUnitClassBaseData);

			return source_length;
		}

		// endian변환을 걸어서 네트워크 통해 받은 것을 바꿔줌
		public static uint get(zalvano.EndianStream source, RPC_InitBattleUnitClassData target)
		{
			// The wrapped record must already exist, which the empty constructor ensures, because
			// get fills it in place.
			uint source_read = 0;

			source_read += RPC_BattleUnitClassBaseData.get(source, target.battleUnitClassBaseData);

			return source_read;
			
		}

		// endian변환을 걸어서 보낼 stream으로 변환시킴
		public static uint set(zalvano.EndianStream target, RPC_InitBattleUnitClassData source)
		{
			// Returns the 44 bytes that the wrapped set reports.
			uint target_read = 0;
			
			target_read += RPC_BattleUnitClassBaseData.set(target, source.battleUnitClassBaseData);
			
			return target_read;
		}

	#endregion // RPC본체관련
    }
	#endregion
}
