using UnityEngine;

namespace MissionMgr
{
	/// <summary>
	/// The mission and stage chosen on the stage select (created by SelectStageSceneManager), read by
	/// the sortie, the scenario and matching.
	/// </summary>
	public class MissionManager : TBsingletonMonoBehaviour<MissionManager>
	{
		public int _missionID;
		public int _selectStageID;
	}
}
