/*
 * Scroll manager for present-box DATA entries, adding nothing of its own.
 */
using Common.Menu.Scroll;


namespace PresentBox
{
	internal class MyScrollManage : ScrollManage<DATA>
	{
	}
}
