// Sound effect rows (SoundFile table) of the unit menu that screens play by name.
public enum SORECT_SE
{
	COMPOSE_WEAPON = 3,
}
