/*
 * Component whose end callback destroys its GameObject, or otherwise deactivates it, depending on
 * two flags, then removes itself.
 */
using UnityEngine;

namespace Common.Menu
{
	/// <summary>
	/// 終了イベント.
	/// </summary>
	public class TweenEndEvent : MonoBehaviour
	{
		public bool _endDestroy;
		public bool _endDisable;

		/// <summary>
		/// 終了時に呼ばれる.
		/// </summary>
		public void TweenEndDelegate()
		{
			if (_endDestroy)
			{
				Destroy(this.gameObject);
			}
			else if (_endDisable)
			{
				this.gameObject.SetActive(false);
			}

			Destroy(this);
		}
	}
}
