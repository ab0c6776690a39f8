/****************************************************************/
/// バトルスタート用RQMデータクラス
/// マルチ専用。シングルはgetbattledataで対応
/****************************************************************/
public class RQM_DATA_battlestartmulti
{
	/// <summary>
	/// Keeps the full 64-bit value, but only the two 32-bit halves below are sent.
	/// </summary>
	private ulong 						m_Puuid;
	private uint						m_PuuidLow;
	private uint						m_PuuidHigh;

	public RQM_DATA_battlestartmulti()
	{
	}

	public void setPuuid(ulong value) {

		m_Puuid 		= value;
		// The shift and mask split the value into halves, e.g. 0x0000000500000007 gives high 5 and
		// low 7.
		m_PuuidHigh 	= (uint)(m_Puuid >> 32);
		m_PuuidLow  	= (uint)(m_Puuid & 0xFFFFFFFF);

		return;
	}

	/// WWW_SENDで投げるDATAを確定する
	public bool setRequestData(ref WWWClient setWWWClient) {

		// No check is made here, so if setPuuid was never called both halves are sent as 0.
		setWWWClient.AddData("puuid_high", m_PuuidHigh.ToString());
		setWWWClient.AddData("puuid_low", m_PuuidLow.ToString());

		return true;
	}
}
