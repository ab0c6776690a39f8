using System.Collections.Generic;

/// <summary>
/// Friend data kept for the session. Initialize clears it at bring-up.
/// </summary>
public static class FriendDataInfo
{
	private static List<REM_STRUCT_other_user> _friendList = new List<REM_STRUCT_other_user>();

	public static void Initialize()
	{
		_friendList.Clear();
	}
}
