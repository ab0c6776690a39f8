using UnityEngine;

namespace SelectStage
{
	/// <summary>The mission a mission-list button stands for.</summary>
	public class SelectMissionParam : MonoBehaviour
	{
		public int mMissionID;
	}
}
