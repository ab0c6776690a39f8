/// <summary>
/// Sends a battle room id and a parent puuid split into two 32-bit halves; nothing is validated, so
/// unset fields go out as 0.
/// </summary>
public class RQM_DATA_getbattleroomhealth {
	long iBattleRoomId = 0;

	uint uPuuidHigh = 0;
	uint uPuuidLow = 0;

	public RQM_DATA_getbattleroomhealth() {}

	public void setBattleRoomId(ulong arg_id)
	{
		// The unchecked cast turns ids above long.MaxValue into negative numbers.
		iBattleRoomId = (long)arg_id;
	}

	public void setPuuid(ulong arg_puuid)
	{
		// For example, 0x0000000500000007 gives a high half of 5 and a low half of 7.
		uPuuidHigh = (uint)(arg_puuid >> 32);
		uPuuidLow = (uint)(arg_puuid & 0xffffffff);
	}

	public bool setRequestData( ref WWWClient client)
	{
		client.AddData("battle_room_id", iBattleRoomId.ToString());

		client.AddData("battle_parent_puuid_high", uPuuidHigh.ToString());
		client.AddData("battle_parent_puuid_low", uPuuidLow.ToString());

		return true;
	}
}
