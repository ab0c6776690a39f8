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
			yield return StartCoroutine(scene.PlaySkill(data));
			StartNextPhase(Infomation.PhaseID.SKILL_END_CONFIRM_STATE, data);
			Finished();
		}
	}
}
