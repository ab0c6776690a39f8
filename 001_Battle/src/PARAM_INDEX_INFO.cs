/// <summary>Rows of BattleAdjustmentParam for the co-op communication waits (COOP_RPC_TIMER).</summary>
public static class PARAM_INDEX_INFO
{
	/// <summary>
	/// The values run consecutively from 63 to 72, one row per named wait or notice, so changing a
	/// value points its readers at a different row.
	/// </summary>
	public const int CoopCmdRetryWait = 63;
	public const int CoopErrDispCount = 64;
	public const int CoopSendMessageTime = 65;
	public const int CoopCmdInitWait = 66;
	public const int CoopNoticeExpired = 67;
	public const int CoopNoticeRetired = 68;
	public const int CoopNoticeRetToAria = 69;
	public const int CoopNoticeFinish = 70;
	public const int CoopNoticeKickout = 71;
	public const int CoopNoticeExKickout = 72;
}
