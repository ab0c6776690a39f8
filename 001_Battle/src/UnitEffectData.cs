/// <summary>Ids of the effects a unit plays on itself (UnitEffectParam rows).</summary>
public static class UnitEffectData
{
	public enum eUNIT_EFFECT_ID
	{
		NONE = 0,
		SKILL_ACTIVE = 1,
	}
}
