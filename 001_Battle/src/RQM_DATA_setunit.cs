/// <summary>
/// Sends a unit replacement: the slot index, the replacement unit id, the unit's dev id and a
/// parent puuid split into two halves. Nothing is validated, so fields whose setter never ran go
/// out as 0.
/// </summary>
public class RQM_DATA_setunit {
	int UnitIndex;
	uint ReplacementUnitId;
	int DevUnitId;

	ulong puuid;
	uint puuid_high;
	uint puuid_low;
	
	/**
	 * コンストラクタ
	 */
	public RQM_DATA_setunit() {
	}
		
	public void setUnitIndex_ReplacementUnitId_devUnitId(int _UnitIndex,uint _ReplacementUnitId,int _DevUnitId)
	{
		UnitIndex = _UnitIndex;
		ReplacementUnitId = _ReplacementUnitId;
		DevUnitId = _DevUnitId;
	}

	public void setPuuid(ulong parentPuuid)
	{
		puuid = parentPuuid;

		// The high half is the top 32 bits and the low half is the bottom 32; for example,
		// 0x0000000A0000000B gives 10 and 11.
		puuid_high = (uint)(puuid >> 32);
		puuid_low = (uint)(puuid & 0xffffffff);
	}
	
	public bool setRequestData( ref WWWClient client)
	{
		client.AddData("unitIndex",string.Empty + UnitIndex);
		client.AddData("replacementUnitId",string.Empty + ReplacementUnitId);
		client.AddData("devUnitId",string.Empty + DevUnitId);

		client.AddData("puuid_high", puuid_high.ToString());
		client.AddData("puuid_low", puuid_low.ToString());
			
		return true;
	}
}
