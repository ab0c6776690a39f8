// Missing own class: UI table ids (UIParam rows) of screens built by id name: the PvP opponent screen and its unit icon row.
public static class CanvasData
{
	public static class ID
	{
		public const int P_BATTLE_INFO = 307;
		public const int P_BTL_ICON_MDL = 308;
	}
}
