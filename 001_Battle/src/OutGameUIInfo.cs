/// <summary>
/// Out-game UI state for the session. first_flg is true until the first AttractUserInput wakes.
/// </summary>
public static class OutGameUIInfo
{
	public static bool first_flg = true;
}
