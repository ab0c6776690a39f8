/*
 * Stores the owning DialogManage on a dialog and returns the dialog itself, cast by Initialize<T>,
 * so factory calls can chain it.
 */
using Common.Dialog;
using UnityEngine;

namespace PvP.Menu.Dialog
{
	internal abstract class DialogBase : Common.Dialog.DialogBase
	{
		protected DialogManage _manage;

		protected virtual DialogBase Initialize(DialogManage manage)
		{
			_manage = manage;
			return this;
		}

		protected T Initialize<T>(DialogManage manage) where T : DialogBase
		{
			return Initialize(manage) as T;
		}
	}
}
