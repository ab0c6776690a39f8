// Missing own class: the tutorial step ids that screens wait on (the PvP opponent screen's Challenge step).
public static class BattleTutorialManager
{
	public const int IDX_21_Challenge = 21;
}
