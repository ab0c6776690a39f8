namespace AnimationOrTween
{
	//================================================================================================================

	/// <summary>
	/// For better UI integration, View->Inspector should use AddItemPopup for the Play condition.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Unity serializes enum fields by integer value, so inserting or reordering members shifts
		/// what saved scenes and prefabs select.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	//================================================================================================================

	/// <summary>
	/// For better UI integration, View->Inspector should use AddItemPopup for Direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values double as a sign: Forward is +1, Reverse is -1 and Toggle is 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}


	//================================================================================================================

	/// <summary>
	/// For better UI integration, View->Inspector should use AddItemPopup for the EnableCondition.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}

	//================================================================================================================

	/// <summary>
	/// For better UI integration, View->Inspector should use AddItemPopup for the DisableCondition.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The values line up with Direction: -1 pairs with Reverse, 1 with Forward and 0 with
		/// neither.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	//================================================================================================================
}
