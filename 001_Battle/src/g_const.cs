/// <summary>
/// Game-wide constants.
/// </summary>
public static class g_const
{
	/// <summary>
	/// Sound file groups that TBaudio builds in (its _groupInitialTable index); the other groups
	/// come from the SoundFileGroup table.
	/// </summary>
	public enum SOUNDFILEGROUP
	{
		STREAM = 0,
		SHARED = 1,
		IN_GAME_COMMON = 2,
		SE_SCENARIO = 3,
		DOWNLOAD_STREAM = 7,
	}
}
