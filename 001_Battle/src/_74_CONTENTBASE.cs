/// <summary>
/// UIParam ids of the result's rank-up pieces that Result_PlayerRankUp creates: the rank-up dialog,
/// the belt in its BB_Belt_Set03 and the effect put on the dialog panel.
/// </summary>
public static class _74_CONTENTBASE
{
	public const int NEWRANK_001 = 740;
	public const int EFFECT_TARGET_034 = 741;
	public const int EFFECT_TARGET_021 = 742;
}
