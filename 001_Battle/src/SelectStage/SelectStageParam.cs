using UnityEngine;

namespace SelectStage
{
	/// <summary>The stage a stage-list button stands for.</summary>
	public class SelectStageParam : MonoBehaviour
	{
		public int mStageID;

		public int GetStageParamId() { return mStageID; }
	}
}
