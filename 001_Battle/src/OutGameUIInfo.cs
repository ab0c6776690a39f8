/// <summary>
/// Out-game UI state for the session: first_flg is true until the first AttractUserInput wakes;
/// m_multiFlg marks that the stage select is in co-op mode; a co-op invite, when one was joined,
/// holds the mission and mode to start.
/// </summary>
public static class OutGameUIInfo
{
	public static bool first_flg = true;
	public static bool m_multiFlg = false;

	private static bool _multiInvite;
	private static int _inviteMission;
	private static int _inviteMode;

	public static bool IsMultiInvite() { return _multiInvite; }

	public static void GetJoinMultiInvite(out int mission, out int mode)
	{
		mission = _inviteMission;
		mode = _inviteMode;
	}
}
