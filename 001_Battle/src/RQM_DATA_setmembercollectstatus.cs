/// <summary>
/// Sends an enable flag as "1" or "0" and a puuid split into two 32-bit halves. Nothing is checked,
/// so an unset puuid goes out as two zeros.
/// </summary>
public class RQM_DATA_setmembercollectstatus {
	bool isEnable;

	ulong puuid = 0;
	uint puuid_high = 0;
	uint puuid_low = 0;

	public RQM_DATA_setmembercollectstatus() {}

	public void setEnableCollecting(bool arg_isEnable)
	{
		isEnable = arg_isEnable;
	}

	public void setPuuid(ulong arg_puuid)
	{
		puuid = arg_puuid;

		// For example, 0x0000000200000003 gives a high half of 2 and a low half of 3.
		puuid_high = (uint)(puuid >> 32);
		puuid_low = (uint)(puuid & 0xffffffff);
	}

	public bool setRequestData( ref WWWClient client)
	{
		client.AddData("isEnable", isEnable ? "1" : "0");

		client.AddData("puuid_high", puuid_high.ToString());
		client.AddData("puuid_low", puuid_low.ToString());

		return true;
	}
}
