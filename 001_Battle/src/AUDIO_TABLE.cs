/// <summary>
/// SoundFile ids played by number (TBaudio.Play): the decide sound of a tap.
/// </summary>
public static class AUDIO_TABLE
{
	public const int DECIDE_SE_000 = 1;
}
