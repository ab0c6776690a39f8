/*
 * Scroll-list element that holds two CommonElementObject rows, one for unreceived presents and one
 * for received ones, and shows whichever matches the bound DATA. Start creates the present row and
 * waits frames until it is initialized, then does the same for the receive row, and only then
 * marks itself initialized. Enable state, activation, data setup and reset all go through both
 * child fields, so none of them may run before Start finishes.
 */
using System.Collections;
using Common;
using Common.Menu.Scroll;
using UnityEngine;


namespace PresentBox
{
	internal class ElementObject : global::Common.Menu.Scroll.ElementObject
	{
		private ClickElementMethod _clickElementMethod;
		private CommonElementObject _presentElementObject;
		private CommonElementObject _receiveElementObject;
		private int _id = -1;
		private const string NAME = "Element:{0:000}";
		public const float WIDTH = 686f;
		public const float HEIGHT = 104f;
		public ElementObject()
		{
		}
		public static ElementObject CreateObject(GameObject parent, int id, ClickElementMethod ClickElementMethod)
		{
			// The NAME pattern pads the id to three digits, so id 7 gives "Element:007".
			GameObject gameObject = new GameObject(string.Format("Element:{0:000}", id));
			gameObject.transform.parent = parent.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			return gameObject.AddComponent<ElementObject>().Initialize(id, ClickElementMethod);
		}
		public override bool _Enabled
		{
			get
			{
				// Enable state follows whichever child is visible, falling back to the base
				// element when neither is.
				if (this._presentElementObject.IsVisibility())
				{
					return this._presentElementObject._Enabled;
				}
				if (this._receiveElementObject.IsVisibility())
				{
					return this._receiveElementObject._Enabled;
				}
				return base._Enabled;
			}
			set
			{
				if (this._presentElementObject.IsVisibility())
				{
					this._presentElementObject._Enabled = value;
					return;
				}
				if (this._receiveElementObject.IsVisibility())
				{
					this._receiveElementObject._Enabled = value;
					return;
				}
				base._Enabled = value;
			}
		}
		private ElementObject Initialize(int id, ClickElementMethod ClickElementMethod)
		{
			this._id = id;
			this._clickElementMethod = ClickElementMethod;
			return this;
		}
		protected override IEnumerator Start()
		{
			this._presentElementObject = CommonElementObject.CreatePresentObject(base.gameObject, this._id, this._clickElementMethod);
			while (!this._presentElementObject.initialized)
			{
				yield return null;
			}
			this._receiveElementObject = CommonElementObject.CreateReceiveObject(base.gameObject, this._id, this._clickElementMethod);
			while (!this._receiveElementObject.initialized)
			{
				yield return null;
			}
			base.initialized = true;
			yield break;
		}
		public override void SetActive(bool active)
		{
			// Both children take the same active state, whichever one is visible.
			this._presentElementObject.SetActive(active);
			this._receiveElementObject.SetActive(active);
			base.SetActive(active);
		}
		public override void SetupData(global::Common.Menu.Scroll.DATA data)
		{
			DATA data2 = (DATA)data;
			// Exactly one child is made visible and filled; the hidden one keeps its previous
			// data.
			if (!data2.received)
			{
				this._presentElementObject.SetVisibility(true);
				this._receiveElementObject.SetVisibility(false);
				this._presentElementObject.SetupData(data);
			}
			else
			{
				this._presentElementObject.SetVisibility(false);
				this._receiveElementObject.SetVisibility(true);
				this._receiveElementObject.SetupData(data);
			}
			base.SetupData(data);
		}
		public override void ResetData()
		{
			this._presentElementObject.ResetData();
			this._receiveElementObject.ResetData();
			base.ResetData();
		}
	}
}
