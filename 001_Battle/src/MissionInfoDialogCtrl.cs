using UnityEngine;

/// <summary>
/// The mission detail window of the stage select (SelectStageSceneManager.missionInfoDialog): the
/// mission's name, stage and AP cost.
/// </summary>
public class MissionInfoDialogCtrl : MonoBehaviour
{
	public int _missionId;

	public void Setup(int missionId)
	{
		_missionId = missionId;
		UIToolCommon.SetLabelText(transform.Find("Label_Mission"), g_db.MissionBattleParam.get_missionName(missionId));
		UIToolCommon.SetLabelText(transform.Find("Label_Stage"), g_db.StageParam.get_stageName(g_db.MissionBattleParam.get_relativeStage(missionId)));
		UIToolCommon.SetLabelText(transform.Find("Label_AP"), g_db.MissionBattleParam.get_APValue(missionId).ToString());
	}
}
