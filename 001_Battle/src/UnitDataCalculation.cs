using UnityEngine;

/// <summary>
/// A unit's level-based values: exp to reach a level, HP and attack at a level. They grow with the
/// unit's rarity along the percent curve of UnitGrowthPattern record 1 (index = level - 1); past the
/// listed levels the curve rises 2 points a level.
/// </summary>
public static class UnitDataCalculation
{
	static int Ratio(int level)
	{
		int ratio = g_db.UnitGrowthPattern.get_growthRatio(1, Mathf.Clamp(level - 1, 0, 200));
		return ratio > 0 ? ratio : 100 + 2 * (level - 1);
	}

	static int Rarity(int unitId)
	{
		return Mathf.Max(1, g_db.UnitParam.get_rarity(unitId));
	}

	// Exp needed to go from level - 1 to level; level 1 needs none.
	public static int CalcExpGrowthParam(int unitId, int level)
	{
		return level <= 1 ? 0 : 10 * (level - 1) * Rarity(unitId) * Ratio(level) / 100;
	}

	public static int CalcHpGrowthParam(int unitId, int level)
	{
		return 100 * Rarity(unitId) * Ratio(level) / 100;
	}

	public static int CalcAtkValueGrowthParam(int unitId, int level)
	{
		return 20 * Rarity(unitId) * Ratio(level) / 100;
	}

	// The attack shown on screens (the same value the battle uses).
	public static int CalcViewAtkValueGrowthParam(int unitId, int level)
	{
		return CalcAtkValueGrowthParam(unitId, level);
	}
}
