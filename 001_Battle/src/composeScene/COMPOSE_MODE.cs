namespace composeScene
{
	// The unit menu's items: the top layout's button Btn_SquadMenu_00<n> and UnitMenuTop's menu id n of each.
	public enum COMPOSE_MODE
	{
		NORMAL = 1,
		FUSION,
		EVOLUTION,
		TRANSFER,
		MEDAL,
		OVERVIEW,
		DIRECTORY,
		COMPOSE_MODE_MAX
	}
}
