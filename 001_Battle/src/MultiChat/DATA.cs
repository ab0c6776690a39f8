namespace MultiChat
{
	/// <summary>
	/// One row of the chat scroll list (the scroll item type of MultiChat.ScrollManage).
	/// </summary>
	class DATA : Common.Menu.Scroll.DATA
	{
	}
}
