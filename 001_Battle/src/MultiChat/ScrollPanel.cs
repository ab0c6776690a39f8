/*
 * Chat-specific scroll panel reusing the common scroll panel unchanged.
 */
namespace MultiChat
{
	class ScrollPanel : Common.Menu.Scroll.ScrollPanel
	{
	}
}
