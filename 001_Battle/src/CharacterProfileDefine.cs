/// <summary>
/// Value types of the CharacterProfile table; g_db.cs names them (as UnitAttribute and
/// UnitCategory) without using their values.
/// </summary>
public static class CharacterProfileDefine
{
	public enum Attribute
	{
	}

	public enum UnitCategory
	{
	}
}
