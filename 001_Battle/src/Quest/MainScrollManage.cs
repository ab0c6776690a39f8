/*
 * The list variant for the main quest window. The Create coroutine activates the window, adds a
 * ScrollPanel and waits for it to initialize. It then attaches MainScrollManage to the grid, links
 * the scroll bar and the shared ButtonSet, sets the offset and hands the instance to the result
 * callback. SetupButtonSet shows all three buttons but enables the first only when some row has
 * state 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scroll = Common.Menu.Scroll;

namespace Quest
{
	internal class MainScrollManage : BaseScrollManage
	{
		private static readonly bool[] ButtonEnableFlagList = new bool[]
		{
			true,
			true,
			true,
		};

		/// <summary>
		/// Row 544 of the message table supplies the three button texts for this window.
		/// </summary>
		private static readonly int msgTableID = 544;

		public static IEnumerator Create(GameObject root, ButtonSet buttonSet, Action<MainScrollManage> result)
		{
			GameObject scrollRoot = Scroll.ScrollPanel.SearchObject(root, "Win_MissionDialog_001");
			scrollRoot.SetActive(true);

			GameObject scroll_object = Scroll.ScrollPanel.SearchObject(root, "SearchScroll View");
			Scroll.ScrollPanel scroll_panel = scroll_object.AddComponent<Scroll.ScrollPanel>();

			// The ScrollPanel must finish initializing before its grid is used and the manager is
			// initialized with it.
			while (!scroll_panel.initialized)
			{
				yield return null;
			}

			GameObject grid = Scroll.ScrollPanel.SearchObject(scroll_object, "Grid");
			MainScrollManage scroll_manage = grid.AddComponent<MainScrollManage>();
			scroll_manage._rootObject = scrollRoot;

			GameObject slider = Scroll.BaseComponent.SearchObject(root, "Main_Scroll Bar");
			UIScrollBar scroll_bar = slider.GetComponent<UIScrollBar>();

			scroll_manage.Initialize(buttonSet, scroll_panel, scroll_bar);
			scroll_manage.SetupOffset(new Vector3(0, 182f));

			result(scroll_manage);
		}

		protected override void SetupNothinglabel()
		{
			GameObject element = Scroll.ScrollPanel.SearchObject(this._rootObject, "Label_NothingQuest");
			this._nothingLabel = element.GetComponent<UILabel>();
			// The nothing label lives under _rootObject, so SetupObjects can only reach this after
			// Create has set it.
			this._nothingLabel.text = g_db.UIMessageTable.get_message(543);
		}

		private string GetButtonText(int index)
		{
			switch (index)
			{
				case ButtonSet.BUTTON_01:
					return g_db.UIMessageTable.get_btnL_Text(msgTableID);
				case ButtonSet.BUTTON_02:
					return g_db.UIMessageTable.get_btnR_Text(msgTableID);
				case ButtonSet.BUTTON_03:
					return g_db.UIMessageTable.get_btnC_Text(msgTableID);
				default:
					return String.Empty;
			}
		}

		public override void SetupButtonSet(List<DATA> data_list)
		{
			List<DATA> wrk_list = data_list;

			// Find returns null when no row has state 2, which disables the first button.
			DATA data_wrk = wrk_list.Find(delegate(DATA data)
			{
				return data.state == 2;
			});

			// The first button's enabled state depends on the data; the other two are always
			// enabled.
			_buttonSet.SetButtonStatus(ButtonSet.BUTTON_01, ButtonEnableFlagList[ButtonSet.BUTTON_01], data_wrk != null ? true : false, GetButtonText(ButtonSet.BUTTON_01));
			_buttonSet.SetButtonStatus(ButtonSet.BUTTON_02, ButtonEnableFlagList[ButtonSet.BUTTON_02], true, GetButtonText(ButtonSet.BUTTON_02));
			_buttonSet.SetButtonStatus(ButtonSet.BUTTON_03, ButtonEnableFlagList[ButtonSet.BUTTON_03], true, GetButtonText(ButtonSet.BUTTON_03));
		}
	}
}
