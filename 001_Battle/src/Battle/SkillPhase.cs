using System.Collections;
using SkillRunScene;

namespace Battle
{
	/// <summary>A unit's skill (registered on the skill scene by whoever started it): the scene plays it, then SKILL_END_CONFIRM_STATE closes it.</summary>
	public class SkillPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.SKILL; }

		protected override IEnumerator Run(DataAccessor data)
		{
			SkillRunSceneManager scene = TBsingletonMonoBehaviour<SkillRunSceneManager>.Instance;
			GameCameraMgr.MainCameraManager cam = GameCameraMgr.MainCameraManager.Instance;	// zooms on the skill's user while it plays
			ObjectBase user = data.objectList.GetObject(data.unitUniqueIdAsSkillRun);
			if (cam != null && user != null) cam.SetupSkillZoomCamera(user.tileIndexX, user.tileIndexZ);
			if (user != null && UIMgr.BattleUIManager.Instance != null && UIMgr.BattleUIManager.Instance.GetFacePanel(0) != null) UIMgr.BattleUIManager.Instance.SetESPEffect(user.playerId, user.uniqueId);	// its face panel's effect
			while (cam != null && cam.IsMovingCamera()) yield return null;
			yield return StartCoroutine(scene.PlaySkill(data));
			if (cam != null) cam.ResetSkillZoomCamera();
			StartNextPhase(Infomation.PhaseID.SKILL_END_CONFIRM_STATE, data);
			Finished();
		}
	}
}
