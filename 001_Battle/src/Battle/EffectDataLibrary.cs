/*
 * Maps a unit, weapon or skill id to the effect file group ids its attacks use, reading tables
 * through g_db. The unit query builds on the weapon and skill queries: it collects its category's
 * group, then groups from the category's useMolotovcocktaiWeapon weapon, the slot combo weapon and
 * four weapon slots, then optionally the skill. A label of -1 or an id of 0 means no entry and is
 * skipped. Results may repeat a group id, and EffectLoadDataManager waits for initialized before
 * querying.
 */
using System.Collections;
using System.Collections.Generic;
using FroggyLowLevel.gui;
using UnityEngine;

namespace Battle
{
	public class EffectDataLibrary : BattleBehaviour
	{
		/// <summary>
		/// Waits two frames, then for MissionDatabase.Instance.isLoading to clear, before setting isLoading so the
		/// loader knows this library may be queried.
		/// </summary>
		private IEnumerator Start()
		{
			yield return null;
			yield return null;
			while (MissionDatabase.Instance.isLoading) yield return null;
			initialized = true;
			yield break;
		}

		/// <summary>
		/// Result order is the category group, then weapon groups, then skill groups; a
		/// loadEffectFileGroupLabel of 0 adds nothing.
		/// </summary>
		public int[] GetEffectFileGroupLabelArrayAsUnitId(int attackerUnitId, bool useSkillFlag = true)
		{
			List<int> list = new List<int>();
			int unitCategoryLabel = g_db.UnitParam.get_unitCategoryLabel(attackerUnitId);
			if (g_db.UnitCategory.get_loadEffectFileGroupLabel(unitCategoryLabel) != 0)
			{
				list.Add(g_db.UnitCategory.get_loadEffectFileGroupLabel(unitCategoryLabel));
			}
			list.AddRange(this.GetEffectFileGroupLabelArrayAsWeaponId(g_db.UnitCategory.get_useMolotovcocktaiWeapon(unitCategoryLabel)));
			list.AddRange(this.GetEffectFileGroupLabelArrayAsWeaponId(g_db.UnitParam.get_slotComboWeapon(attackerUnitId)));
			// Reads weapon slots 0 through 3; a slot id of 0 or below contributes nothing, since
			// the weapon query returns an empty array for it.
			for (int i = 0; i < 4; i++)
			{
				list.AddRange(this.GetEffectFileGroupLabelArrayAsWeaponId(g_db.UnitParam.get_weapons(attackerUnitId, i)));
			}
			// With useSkillFlag false the skill's groups are left out, so a load check must pass
			// the same flag the load used.
			if (useSkillFlag)
			{
				int skill = g_db.UnitParam.get_Skill(attackerUnitId);
				if (skill != 0)
				{
					list.AddRange(this.GetEffectFileGroupLabelArrayAsSkillId(skill));
				}
			}
			return list.ToArray();
		}

		public int[] GetEffectFileGroupLabelArrayAsWeaponId(int weaponId)
		{
			List<int> list = new List<int>();
			// Ids of 0 or below return an empty array without reading any table.
			if (weaponId <= 0)
			{
				return list.ToArray();
			}
			int bulletParamLabel = g_db.WeaponParam.get_BulletParamLabel(weaponId);
			// Two muzzle slots, 0 and 1, are read, so one weapon yields up to four groups.
			for (int i = 0; i < 2; i++)
			{
				int muzzleEffectLabel = g_db.BulletParam.get_muzzleEffectLabel(bulletParamLabel, i);
				if (muzzleEffectLabel != -1)
				{
					list.Add(g_db.EffectFile.get_groupId(muzzleEffectLabel));
				}
			}
			int bulletEffectLabel = g_db.BulletParam.get_bulletEffectLabel(bulletParamLabel);
			if (bulletEffectLabel != -1)
			{
				list.Add(g_db.EffectFile.get_groupId(bulletEffectLabel));
			}
			int hitEffectLabel = g_db.BulletParam.get_hitEffectLabel(bulletParamLabel);
			if (hitEffectLabel != -1)
			{
				list.Add(g_db.EffectFile.get_groupId(hitEffectLabel));
			}
			return list.ToArray();
		}

		public int[] GetEffectFileGroupLabelArrayAsSkillId(int attackerSkillId)
		{
			int skillCategory = g_db.SkillParam.get_skillCategory(attackerSkillId);
			List<int> list = new List<int>();
			int muzzleEffect = g_db.SkillCategory.get_muzzleEffect(skillCategory);
			if (muzzleEffect != -1)
			{
				list.Add(g_db.EffectFile.get_groupId(muzzleEffect));
			}
			int effect = g_db.SkillCategory.get_effect(skillCategory);
			if (effect != -1)
			{
				list.Add(g_db.EffectFile.get_groupId(effect));
			}
			int hitEffect = g_db.SkillCategory.get_hitEffect(skillCategory);
			if (hitEffect != -1)
			{
				list.Add(g_db.EffectFile.get_groupId(hitEffect));
			}
			// A nonzero bullet id adds the same muzzle, bullet and hit groups the weapon query
			// collects. With every label set, a skill yields seven groups here plus up to five
			// from status effects.
			int bulletId = g_db.SkillCategory.get_bulletId(skillCategory);
			if (bulletId != 0)
			{
				for (int i = 0; i < 2; i++)
				{
					int muzzleEffectLabel = g_db.BulletParam.get_muzzleEffectLabel(bulletId, i);
					if (muzzleEffectLabel != -1)
					{
						list.Add(g_db.EffectFile.get_groupId(muzzleEffectLabel));
					}
				}
				int bulletEffectLabel = g_db.BulletParam.get_bulletEffectLabel(bulletId);
				if (bulletEffectLabel != -1)
				{
					list.Add(g_db.EffectFile.get_groupId(bulletEffectLabel));
				}
				int hitEffectLabel = g_db.BulletParam.get_hitEffectLabel(bulletId);
				if (hitEffectLabel != -1)
				{
					list.Add(g_db.EffectFile.get_groupId(hitEffectLabel));
				}
			}
			// Status slots are read only when isUseStatusEffect is nonzero; labels of 0 and
			// statuses whose effectLabel is -1 are skipped.
			if (g_db.SkillCategory.get_isUseStatusEffect(skillCategory) != 0)
			{
				for (int i = 0; i < 5; i++)
				{
					int num = g_db.SkillParam.get_unitStatusLabels(attackerSkillId, i);
					if (num != 0)
					{
						int num2 = g_db.UnitStatusParam.get_effectLabel(num);
						if (num2 != -1)
						{
							list.Add(g_db.EffectFile.get_groupId(num2));
						}
					}
				}
			}
			return list.ToArray();
		}
	}
}
