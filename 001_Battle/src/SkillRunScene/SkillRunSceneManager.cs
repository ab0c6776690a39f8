using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battle;
using UnitAttack;

namespace SkillRunScene
{
	/// <summary>
	/// The skill scene (on "SkillRunSceneManager"): holds the unit whose skill runs, plays the skill
	/// (targets, damage or heal from SkillParam) when SkillPhase asks, and stays "running" until
	/// SkillEndConfirmStatePhase finishes it. The cut-in art is a placeholder (CutInScene).
	/// </summary>
	public class SkillRunSceneManager : brivovio.TBmonoBehaviour
	{
		public enum SKILL_SCENE_INPUT_TYPE { NORMAL_TYPE, FROM_SEVER_TYPE }

		// SkillCategory.skillType values that heal instead of hitting (as AIManager reads them)
		public const int SKILL_TYPE_HEAL_ALL = 2;
		public const int SKILL_TYPE_HEAL_SELF = 3;

		UnitAttackManager.ATKOBJDATA _unit;
		bool _running;
		bool _played;

		/// <summary>Targets the last skill reached (for the HUD and tests).</summary>
		public readonly List<ObjectBase> lastTargets = new List<ObjectBase>();

		public void SetSkillRunUnit(UnitAttackManager.ATKOBJDATA unit, SKILL_SCENE_INPUT_TYPE inputType)
		{
			_unit = unit;
			_running = true;
			_played = false;
			if (DataAccessor.Instance != null) DataAccessor.Instance.skillSceneStageType = inputType;
		}

		public bool IsSkillSceneRun() { return _running; }

		public bool IsSkillPlayed() { return _played; }

		public void FinishedSkillSceneRun() { _running = false; }

		/// <summary>Runs the skill of the registered unit: hits or heals its targets once.</summary>
		public IEnumerator PlaySkill(DataAccessor data)
		{
			lastTargets.Clear();
			ObjectBase user = data.objectList.GetObject(_unit.registId);
			if (user != null && user.isAlive && user.SkillId > 0)
			{
				int skillId = user.SkillId;
				int power = g_db.SkillParam.get_attack(skillId);
				switch (user.skillType)
				{
					case SKILL_TYPE_HEAL_SELF:
						lastTargets.Add(user);
						break;
					case SKILL_TYPE_HEAL_ALL:
						lastTargets.AddRange(data.objectList.SearchObjects<ObjectBase>(user.Team, true));
						break;
					default:
						foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(user.Team == Infomation.TeamID.USER ? Infomation.TeamID.CPU : Infomation.TeamID.USER, true))
						{
							if (InSkillRange(user, o)) lastTargets.Add(o);
						}
						break;
				}
				int count = g_db.SkillParam.get_targetCount(skillId);
				if (count > 0 && lastTargets.Count > count) lastTargets.RemoveRange(count, lastTargets.Count - count);
				yield return new WaitForSeconds(g_db.SkillCategory.get_attackIntervalTime(user.SkillCategoryId));
				foreach (ObjectBase t in lastTargets)
				{
					if (user.skillType == SKILL_TYPE_HEAL_SELF || user.skillType == SKILL_TYPE_HEAL_ALL)
					{
						t.StartHealAction(t.battleData.maxHp * power / 100, true, true, null);
					}
					else
					{
						t.ReceiveDamage(Mathf.Max(1, user.battleData.attack * power / 100));
					}
				}
			}
			_played = true;
		}

		/// <summary>A target is in skill range when any weapon of the user reaches it from where the user stands.</summary>
		static bool InSkillRange(ObjectBase user, ObjectBase target)
		{
			foreach (Weapon w in user.weapons)
			{
				if (w == null || !w.initialized) continue;
				if (w.GetReceiveBattleObjectBaseListByInputGridPos(user.gridPosY, user.gridPosX, user.atkRangeLevel).Contains(target)) return true;
			}
			return false;
		}
	}
}
