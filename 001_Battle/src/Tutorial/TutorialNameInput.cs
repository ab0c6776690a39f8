/*
 * Name field whose focus and blur handling is ignored entirely while _isSelectEnable is false.
 */
using UnityEngine;

namespace Tutorial
{
	public class TutorialNameInput : UIInput
	{
		public bool _isSelectEnable = true;

		/// <summary>
		/// 選択時に呼ばれます
		/// </summary>
		protected override void OnSelect (bool isSelected)
		{
			if (!_isSelectEnable)
			{
				return;
			}
			if (isSelected)
			{
				OnSelectEvent();
			}
			else
			{
				OnDeselectEvent();
			}
		}
	}
}
