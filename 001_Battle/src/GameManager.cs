/// <summary>Rows of BattleAdjustmentParam that the co-op code reads by name (CoopBattlePhaseTimer).</summary>
public static class GameManager
{
	public static class BATTLE_ADJUSTMENT_PARAM
	{
		/// <summary>Seconds a co-op player has for one input before it is passed (warning UI in the last 10).</summary>
		public const int COOP_MAX_TIME_COURSE_INTERRUPT = 62;
	}
}
