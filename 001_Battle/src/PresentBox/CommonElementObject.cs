/*
 * One visual row of the present list, built from a table-created object and filled from a
 * PresentBox DATA record. A factory creates and parents the object and stores the id and click
 * callback. Start then finds the icon, three labels and the select button by child name and wires
 * the button to OnClickButton. SetupData needs those references, so callers wait for initialized
 * before using it.
 */
using System;
using System.Collections;
using Common;
using Common.Menu.Scroll;
using UnityEngine;

namespace PresentBox
{
	internal class CommonElementObject : global::Common.Menu.Scroll.ElementObject
	{
		private ClickElementMethod _clickElementMethod;
		private UISprite _itemIcon;
		private UILabel _label1;
		private UILabel _label2;
		private UILabel _label3;
		private UIButton _touchButton;
		private int _id = -1;
		public CommonElementObject()
		{
		}
		/// <summary>
		/// The present and receive factories differ only in the table entry they create. Both reset
		/// local position and scale so the row sits at the parent's origin.
		/// </summary>
		public static CommonElementObject CreatePresentObject(GameObject parent, int id, ClickElementMethod ClickElementMethod)
		{
			GameObject gameObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(216);
			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			return gameObject.AddComponent<CommonElementObject>().Initialize(id, ClickElementMethod);
		}
		public static CommonElementObject CreateReceiveObject(GameObject parent, int id, ClickElementMethod ClickElementMethod)
		{
			GameObject gameObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(217);
			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			return gameObject.AddComponent<CommonElementObject>().Initialize(id, ClickElementMethod);
		}
		public override bool _Enabled
		{
			get
			{
				// With no button found, the row counts as enabled and the setter does nothing.
				return !(this._touchButton != null) || this._touchButton.isEnabled;
			}
			set
			{
				if (this._touchButton != null)
				{
					this._touchButton.isEnabled = value;
				}
			}
		}
		private CommonElementObject Initialize(int id, ClickElementMethod ClickElementMethod)
		{
			this._id = id;
			this._clickElementMethod = ClickElementMethod;
			return this;
		}
		protected override IEnumerator Start()
		{
			GameObject gameObject = global::Common.Menu.Scroll.BaseComponent.SearchObject(base.gameObject, "Icon_Present");
			this._itemIcon = gameObject.GetComponent<UISprite>();
			gameObject = global::Common.Menu.Scroll.BaseComponent.SearchObject(base.gameObject, "Label_Present_001");
			this._label1 = gameObject.GetComponent<UILabel>();
			gameObject = global::Common.Menu.Scroll.BaseComponent.SearchObject(base.gameObject, "Label_Present_002");
			this._label2 = gameObject.GetComponent<UILabel>();
			gameObject = global::Common.Menu.Scroll.BaseComponent.SearchObject(base.gameObject, "Label_Present_003");
			this._label3 = gameObject.GetComponent<UILabel>();
			gameObject = global::Common.Menu.Scroll.BaseComponent.SearchObject(base.gameObject, "Btn_PresentSelect");
			this._touchButton = gameObject.GetComponent<UIButton>();
			// UIButtonMessage sends the click to OnClickButton on this object by name, so renaming
			// that method breaks the click.
			UIButtonMessage uibuttonMessage = gameObject.AddComponent<UIButtonMessage>();
			uibuttonMessage.target = base.gameObject;
			uibuttonMessage.functionName = "OnClickButton";
			base.initialized = true;
			yield break;
		}
		private void OnClickButton()
		{
			if (this._clickElementMethod != null)
			{
				// The callback receives the stored row data cast to the PresentBox DATA type.
				this._clickElementMethod((DATA)this._data);
			}
		}
		public override void SetupData(global::Common.Menu.Scroll.DATA data)
		{
			DATA data2 = (DATA)data;
			UIAtlas atlas = null;
			string sprite_name = string.Empty;
			// An unknown item type yields a null atlas and an empty sprite name, which leaves the
			// icon blank.
			global::Common.Item.Converter.GetSpriteSettingData(data2.itemType, data2.itemID, ref atlas, ref sprite_name);
			this._itemIcon.atlas = atlas;
			this._itemIcon.spriteName = sprite_name;
			this._label1.text = data2.mesTitle;
			this._label2.text = data2.mainMessage;
			// mesDate is computed at this call against the record's stored base time, so the shown
			// age does not advance while the row is on screen.
			this._label3.text = data2.mesDate;
			base.SetupData(data);
		}
		public override void ResetData()
		{
			base.ResetData();
		}
	}
}
