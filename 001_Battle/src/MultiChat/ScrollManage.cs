/*
 * Binds the shared scroll manager to DATA for the chat scroll list.
 */
using UnityEngine;

namespace MultiChat
{
	class ScrollManage : Common.Menu.Scroll.ScrollManage<DATA>
	{
	}
}
