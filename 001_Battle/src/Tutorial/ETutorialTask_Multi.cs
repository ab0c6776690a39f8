namespace Tutorial
{
	/// <summary>
	/// The multiplayer tutorial of the matching top (MatchingTop): MULTI is its task type in
	/// OutgameTutorialParam (tasktype), MULTI_START the row it starts at when no row of that type
	/// has a start label.
	/// </summary>
	public enum ETutorialTask_Multi
	{
		MULTI = 11,
		MULTI_START = 20,
	}
}
