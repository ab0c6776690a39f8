namespace composeScene
{
	// Slots of UnitObjectManager's layouts, in the order it adds them.
	public enum LayoutType
	{
		COMMON,
		TOP,
		PLATOON,
		ICONSELECTOR,
		EVOLUTION,
		EVOLUTION_EFFECT,
		BUILDUP,
		DIALOG_CONFIRM_MATERIALS,
		BUILDUP_EFFECT,
		DIALOG_BUILDUP_RESULT,
		DIALOG_CONFIRM_MEDALS,
		SHOW_MEDALS,
		TRANSFER,
		TRANSFER_DIALOG,
		OVERVIEW,
		EVENT_UNIT_DIALOG,
		MAX
	}
}
