/*
 * Scroll manager over UnitIcon.DATA that looks up icon elements in its element list.
 * GetFreeElement reuses a pooled element whose ElementType matches the data's DataType and which
 * holds no data. GetElement and GetElements search by uniqueId or total_version, and treat 0 as no
 * match. ResetDetailControl forwards a reset to elements of type 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace composeScene.Layout {
	internal class IconScrollManage : Common.Menu.Scroll.ScrollManage<UnitIcon.DATA>
	{
		protected override Common.Menu.Scroll.ElementObject GetFreeElement(Common.Menu.Scroll.DATA data)
		{
			UnitIcon.DATA d = (UnitIcon.DATA)data;

			Common.Menu.Scroll.ElementObject obj = _elementObjectList.Find(delegate(Common.Menu.Scroll.ElementObject _obj)
			{
				IconElementObject IconElementObject = _obj as IconElementObject;
				// Find returns the first match, or null when no element of that type is free.
				return (IconElementObject.ElementType == d.DataType && IconElementObject.GetData() == null);
			});

			return obj;
		}


		public IconElementObject GetElement(int uniqueId)
		{
			// An id of 0 returns null without searching.
			if (uniqueId == 0) {
				return null;
			}

			Common.Menu.Scroll.ElementObject obj = _elementObjectList.Find(delegate(Common.Menu.Scroll.ElementObject _obj)
			{
				IconElementObject IconElementObject = _obj as IconElementObject;
				return (IconElementObject.IconData != null && IconElementObject.IconData.uniqueId == uniqueId);
			});

			return obj as IconElementObject;
		}

		/// <summary>
		/// This overload matches on total_version, not uniqueId; the argument's type picks the
		/// overload, so an int value goes to the uniqueId version.
		/// </summary>
		public IconElementObject GetElement(uint uniqueKey)
		{
			if(uniqueKey == 0) {
				return null;
			}

			Common.Menu.Scroll.ElementObject obj = _elementObjectList.Find(delegate(Common.Menu.Scroll.ElementObject _obj)
			{
				var IconElementObject = _obj as IconElementObject;
				return (IconElementObject.IconData != null && IconElementObject.IconData.total_version == uniqueKey);
			});

			return obj as IconElementObject;
		}

		public IconElementObject[] GetElements(int uniqueId)
		{
			if (uniqueId == 0)
			{
				// Unlike GetElement, this returns every match, and an empty array rather than null
				// for id 0.
				return new IconElementObject[] { };
			}

			List<Common.Menu.Scroll.ElementObject> objs = _elementObjectList.FindAll(delegate(Common.Menu.Scroll.ElementObject _obj)
			{
				IconElementObject IconElementObject = _obj as IconElementObject;
				return (IconElementObject.IconData != null && IconElementObject.IconData.uniqueId == uniqueId);
			});

			IconElementObject[] IconElements = new IconElementObject[objs.Count];
			for (int i = 0; i < IconElements.Length; i++)
			{
				IconElements[i] = objs[i] as IconElementObject;
			}

			return IconElements;
		}

		public void ResetDetailControl()
		{
			IconElementObject obj = null;
			IconButtonObject btn = null;

			foreach (var item in _elementObjectList)
			{
				obj = item as IconElementObject;
				// Only type-0 elements are cast to IconButtonObject and reset, so RemoveButton,
				// which reports type 2, is skipped.
				if (obj.ElementType != 0){
					continue;
				} else {
					btn = obj as IconButtonObject;
					btn.ResetDetailControl();
				}
			}
		}
	}
}
