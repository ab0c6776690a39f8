namespace composeScene
{
	// The unit menu's items, in the order of the top layout's buttons.
	public enum COMPOSE_MODE
	{
		NORMAL,
		FUSION,
		EVOLUTION,
		MEDAL,
		TRANSFER,
		OVERVIEW,
		DIRECTORY,
		COMPOSE_MODE_MAX
	}
}
