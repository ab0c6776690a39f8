/*
 * Drives a bar of three buttons found in the scene by name. Create activates the bar, adds this
 * component and attaches fonts. Start gives each button's "window" child a UIButtonMessage that
 * calls ClickMethodBtn1, ClickMethodBtn2 or ClickMethodBtn3 by name on this object. Each of those
 * passes its button index to the one registered callback. SetButtonStatus sets each button's
 * visibility, enabled state and label text.
 */
using System;
using System.Collections;
using UnityEngine;
using Scroll = Common.Menu.Scroll;

namespace Quest
{
	public class ButtonSet : BaseComponent
	{
		public const int BUTTON_01 = 0;
		public const int BUTTON_02 = 1;
		public const int BUTTON_03 = 2;
		public const int MAX_BUTTON = 3;

		private static readonly string[] BUTTON_OBJ_NAME = new string[]
		{
			"btn_01",
			"btn_02",
			"btn_03",
		};

		/// <summary>
		/// UIButtonMessage calls these by string, so each entry must match a method name below;
		/// renaming a method without changing its entry here disconnects that button.
		/// </summary>
		private static readonly string[] METHOD_NAME = new string[]
		{
			"ClickMethodBtn1",
			"ClickMethodBtn2",
			"ClickMethodBtn3",
		};

		private Action<int> clickCallback;

		public static ButtonSet Create(GameObject root)
		{
			GameObject OBJ = ButtonSet.SearchObject(root, "Btn_MissionDialog_Set01");
			OBJ.SetActive(true);
			ButtonSet button_set = OBJ.AddComponent<ButtonSet>();
			AttachFont(OBJ);
			return button_set;
		}

		protected override IEnumerator Start()
		{
			GameObject element = null;
			GameObject wrk_obj = null;
			UIButtonMessage ui_btn_msg = null;
			for (int i = 0; i < MAX_BUTTON; i++)
			{
				element = ButtonSet.SearchObject(this.gameObject, ButtonSet.BUTTON_OBJ_NAME[i]);
				wrk_obj = ButtonSet.SearchObject(element, "window");
				ui_btn_msg = wrk_obj.AddComponent<UIButtonMessage>() as UIButtonMessage;

				ui_btn_msg.target = this.gameObject;
				ui_btn_msg.functionName = ButtonSet.METHOD_NAME[i];
			}

			// Button hookups are added before the base Start runs.
			yield return base.StartCoroutine(base.Start());
		}

		public void RegisterClickCallback(Action<int> callback)
		{
			this.clickCallback = callback;
		}

		/// <summary>
		/// The callback is called without a null check, so RegisterClickCallback has to run before
		/// the first click.
		/// </summary>
		void ClickMethodBtn1()
		{
			this.clickCallback(BUTTON_01);
		}

		void ClickMethodBtn2()
		{
			this.clickCallback(BUTTON_02);
		}

		void ClickMethodBtn3()
		{
			this.clickCallback(BUTTON_03);
		}

		/// <summary>
		/// index selects the BUTTON_OBJ_NAME entry (0 to 2); isShow toggles the whole button,
		/// isEnable only its UIButton.
		/// </summary>
		public void SetButtonStatus(int index, bool isShow, bool isEnable, string text)
		{
			GameObject element = ButtonSet.SearchObject(this.gameObject, ButtonSet.BUTTON_OBJ_NAME[index]);
			element.SetActive(isShow);

			GameObject wrk_obj = ButtonSet.SearchObject(element, "window");
			wrk_obj.GetComponent<UIButton>().isEnabled = isEnable;

			wrk_obj = ButtonSet.SearchObject(element, "Label_btn");
			wrk_obj.GetComponent<UILabel>().text = text;
		}
	}
}
