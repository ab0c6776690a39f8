/*
 * The list variant for the received-quest window. The Create coroutine matches the main variant,
 * using different object names, offset and message row. It also fills the header, notice and
 * empty-list labels and attaches fonts to the window. The flag table hides the first button, and
 * SetupButtonSet enables all three regardless of the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scroll = Common.Menu.Scroll;

namespace Quest
{
	internal class RecievedScrollManage : BaseScrollManage
	{
		private static readonly bool[] ButtonEnableFlagList = new bool[]
		{
			false,
			true,
			true,
		};

		/// <summary>
		/// Row 545 gives both the header and notice text and the three button texts.
		/// </summary>
		private static readonly int msgTableID = 545;

		public static IEnumerator Create(GameObject root, ButtonSet buttonSet, Action<RecievedScrollManage> result)
		{
			GameObject scrollRoot = Scroll.ScrollPanel.SearchObject(root, "Win_MissionDialog_004");
			scrollRoot.SetActive(true);

			GameObject scroll_object = Scroll.ScrollPanel.SearchObject(root, "receiveScroll View");
			Scroll.ScrollPanel scroll_panel = scroll_object.AddComponent<Scroll.ScrollPanel>();

			// The ScrollPanel must finish initializing before its grid is used and the manager is
			// initialized with it.
			while (!scroll_panel.initialized)
			{
				yield return null;
			}

			GameObject grid = Scroll.ScrollPanel.SearchObject(scroll_object, "Grid");
			RecievedScrollManage scroll_manage = grid.AddComponent<RecievedScrollManage>();
			scroll_manage._rootObject = scrollRoot;

			GameObject slider = Scroll.BaseComponent.SearchObject(root, "receiveScroll Bar");
			UIScrollBar scroll_bar = slider.GetComponent<UIScrollBar>();

			scroll_manage.Initialize(buttonSet, scroll_panel, scroll_bar);
			scroll_manage.SetupOffset(new Vector3(0, 172f));

			SetupMessage(scrollRoot, "Label_Header", g_db.UIMessageTable.get_header(msgTableID));
			SetupMessage(scrollRoot, "Label_Notice", g_db.UIMessageTable.get_message(msgTableID));
			// SetupNothinglabel later writes message 543 to this same label when SetupObjects
			// runs, replacing this text.
			SetupMessage(scrollRoot, "Label_NothingReceive", g_db.UIMessageTable.get_message(546));
            // Fonts are attached after the labels get their text.
            Common.Menu.Scroll.BaseComponent.AttachFont(scrollRoot);

			result(scroll_manage);
		}

		protected override void SetupNothinglabel()
		{
			GameObject element = Scroll.ScrollPanel.SearchObject(this._rootObject, "Label_NothingReceive");
			this._nothingLabel = element.GetComponent<UILabel>();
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
			for (int i = 0; i < ButtonSet.MAX_BUTTON; i++)
			{
				// Visibility comes from the flag table (the first button is hidden), enabled is
				// always true and the text comes from row 545.
				_buttonSet.SetButtonStatus(i, ButtonEnableFlagList[i], true, GetButtonText(i));
			}
		}

		protected override IEnumerator Start()
		{
			// Only runs the base Start, waiting for it to finish.
			yield return base.StartCoroutine(base.Start());
		}

		/// <summary>
		/// Finds a named label under root and sets its text; used only during Create.
		/// </summary>
		private static void SetupMessage(GameObject root, string name, string text)
		{
			GameObject element = Scroll.ScrollPanel.SearchObject(root, name);

			 UILabel label = element.GetComponent<UILabel>();
			 label.text = text;
		}
	}
}
