/// <summary>
/// Ids of sound file groups (cue sheets) as units name them.
/// </summary>
public static class SoundFile
{
	public enum FileId
	{
		// Group 0 is the stream group, never a unit's voice group, so a unit whose voice_group is 0
		// has no voices.
		Empty = 0,
	}
}
