// Missing own type: sound cue ids (SoundFile table rows) that the PvP result screen plays.
namespace Audio
{
	public enum eCueID
	{
		WIN_LEAGUE = 250,
		WIN_LEAGUE_LOSE = 251,
	}
}
