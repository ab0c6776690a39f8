namespace Common.Menu
{
	using UnityEngine;

	/// <summary>
	/// UIWrapに表示する際のサイズを入れてあげる。
	/// これが無いとレイアウトがわからない（Width, Height！必須：Mask/Triming!!!）
	/// </summary>
	public class UIWrapParam : MonoBehaviour
	{
		/// <summary>
		/// Panel(CollapseするならばWindow) Width.
		/// </summary>
		public float Width;

		/// <summary>
		/// Panel(CollapseするならばWindow) Height.
		/// </summary>
		public float Height;
	}
}
