namespace Quest.Dialog
{
	/// <summary>
	/// Dialogs the quest screen opens (DialogManage.CreateDialog): the three common ones, with the
	/// values of Common.Dialog.Type, and the quest detail.
	/// </summary>
	internal enum Type
	{
		COMMON_NONE = Common.Dialog.Type.COMMON_NONE,
		COMMON_SINGLE = Common.Dialog.Type.COMMON_SINGLE,
		COMMON_DOUBLE = Common.Dialog.Type.COMMON_DOUBLE,
		SHOW_DETAIL = Common.Dialog.Type.MAX_COMMON_TYPE,
	}
}
