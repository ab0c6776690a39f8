using UnityEngine;

namespace composeScene.Layout
{
	/// <summary>
	/// An icon of the IconSelector grid: a button object named Icon_&lt;uniqueId&gt; whose click hands
	/// its data to the selector's click method.
	/// </summary>
	internal class IconButtonObject : IconElementObject
	{
		public static IconButtonObject CreateObject(GameObject parent, IconSelector selector, int index, UnitIcon.DATA data, IconElementClickMethod clickMethod)
		{
			GameObject go = new GameObject("Icon_" + data.uniqueId);
			go.transform.parent = parent.transform;
			go.AddComponent<BoxCollider>();
			IconButtonObject icon = (IconButtonObject)go.AddComponent<IconButtonObject>().Initialize(index, selector, clickMethod);
			icon.SetupData(data);
			return icon;
		}

		public override int ElementType { get { return 0; } }

		// NGUI sends OnClick to the clicked object.
		void OnClick() { OnClickButton(); }

		protected override void OnClickButton()
		{
			if (_clickCallback != null) _clickCallback(IconData);
		}

		public override void UpdateIconData()
		{
			_status = IconData.IconStatus;
			_selectedType = IconData.IconSelectedType;
		}

		protected virtual void ResetIcons() { }

		public void ResetDetailControl() { ResetIcons(); }
	}
}
