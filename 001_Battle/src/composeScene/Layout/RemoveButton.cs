/*
 * Remove button element. CreateObject builds a game object through the AttractUserInput singleton,
 * parents it while keeping its local scale, and attaches a RemoveButton with index -1. It reports
 * ElementType 2 and leaves icon updates and resets empty.
 */
using UnityEngine;
namespace composeScene.Layout {
	/// <summary>
	/// Class remove button.
	/// </summary>
	internal class RemoveButton : IconButtonObject
	{
		/// <summary>
		/// Creates the object.
		/// </summary>
		/// <returns>The object.</returns>
		public static RemoveButton CreateObject(GameObject parent, IconSelector iconSelector, IconElementClickMethod clickMethod)
		{
			GameObject go = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(94);
			// Assigning transform.parent keeps world scale, which changes localScale, so the
			// original local scale is saved here and restored after reparenting.
			Vector3 vec = go.transform.localScale;
			go.transform.parent = parent.transform;
			go.transform.localScale = vec;

			return go.AddComponent<RemoveButton>().Initialize(-1, iconSelector, clickMethod) as RemoveButton;
		}

		/// <summary>
		/// アイコンのタイプ取得
		/// </summary>
		public override int ElementType
		{
			get
			{
				// Type 2 keeps this button out of IconScrollManage.ResetDetailControl, which
				// handles only type 0.
				return 2;
			}
		}

		public override void UpdateIconData()
		{
		}

		protected override void ResetIcons()
		{
		}
	}
}
