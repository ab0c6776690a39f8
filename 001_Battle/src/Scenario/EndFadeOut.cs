/*
 * Stores one optional callback and, when a tween-finish method runs, invokes it, then destroys
 * either the parent object or this object.
 */
using UnityEngine;

namespace Scenario
{
	public class EndFadeOut : MonoBehaviour 
	{
		private CallEndTw CallT;
		public delegate void CallEndTw();

		public void SetCall(CallEndTw call)
		{
			CallT = call;
		}

		public void TweenFinished()
		{
			if (CallT != null) {
				CallT ();		
			}
			Transform parentTra = this.transform.parent;
			Destroy (parentTra.gameObject);
		}

		public void MonitorTweenFinished()
		{
			if (CallT != null) {
				CallT ();		
			}
			Destroy (this.gameObject);
		}
	}
}
