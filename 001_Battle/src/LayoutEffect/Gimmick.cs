using UnityEngine;

namespace LayoutEffect
{
	/// <summary>
	/// Base of the effect prefabs' animation gimmicks. The animations' sounds are the art's (blank here),
	/// so stopping them has nothing to stop.
	/// </summary>
	public class Gimmick : MonoBehaviour
	{
		public void StopSoundAll()
		{
		}
	}
}
