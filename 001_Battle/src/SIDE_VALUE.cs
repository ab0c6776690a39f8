/// <summary>Facing of a unit model: NONE keeps the current facing.</summary>
public enum SIDE_VALUE
{
	NONE = -1,
	LEFT = 0,
	RIGHT = 1,
}
