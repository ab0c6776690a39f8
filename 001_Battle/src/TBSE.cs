// Sound effect ids (rows of the SoundFile table) that screens play by name.
public static class TBSE
{
	public const int UNITSELECT = 1;
}
