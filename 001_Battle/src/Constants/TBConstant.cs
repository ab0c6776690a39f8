namespace Constants
{
	/// <summary>Sound ids named by the out-game screens (TBaudio.Play takes the table id).</summary>
	public static class TBConstant
	{
		public static class SOUND_ID
		{
			public const int SE_PAGE_CHANGE = 245;
		}
	}

	/// <summary>The screen-fade kinds passed as CreateFadeOut's depth: the dialog backdrop.</summary>
	public static class FADE_COLOR
	{
		public const int BLACK = 1;
	}
}
