using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// Every living unit of the team fires each weapon at the opponents in its range (in acting
	/// order); each bullet deals CalculateDamage; then SHOW_ATTACK_RESULT.
	/// </summary>
	public class AttackPhase : Phase
	{
		public const int DEFAULT_RATE = 100;

		void Awake() { _id = Infomation.PhaseID.ATTACK; }

		/// <summary>Damage of one bullet: attack (status included) x WeaponParam.attackScale x the type rate against the target's unit type / 100, at least 1.</summary>
		public static int CalculateDamage(ObjectBase attacker, Weapon weapon, ObjectBase target)
		{
			int scale = Mathf.Max(1, g_db.WeaponParam.get_attackScale(weapon.weaponLabel));
			int rate = DEFAULT_RATE;
			int label = TypeRateLabel(target);
			if (label > 0 && attacker.status != null) rate = attacker.status.GetCorrections[label];
			return Mathf.Max(1, attacker.currentAttack * scale * rate / 100);
		}

		/// <summary>ObjectParameterLabel row of the attack rate (typeIndex 3) against the target's unit type (arrayIndex), 0 if none.</summary>
		static int TypeRateLabel(ObjectBase target)
		{
			if (target.unitId <= 0) return 0;
			int type = g_db.UnitParam.get_type(target.unitId);
			for (int i = 1; i < g_db.ObjectParameterLabel.GetSize(); i++)
			{
				if (g_db.ObjectParameterLabel.get_typeIndex(i) == 3 && g_db.ObjectParameterLabel.get_arrayIndex(i) == type) return i;
			}
			return 0;
		}

		protected override IEnumerator Run(DataAccessor data)
		{
			var attackers = new List<ObjectBase>(data.objectList.SearchObjects<ObjectBase>(data.currentTeamID, true));
			attackers.Sort((a, b) => a.actionOrder - b.actionOrder);
			foreach (ObjectBase attacker in attackers)
			{
				if (attacker == null || !attacker.isAlive || (attacker.status != null && !attacker.status.IsCanAttack())) continue;
				foreach (Weapon weapon in attacker.weapons)
				{
					if (weapon == null || !weapon.initialized) continue;
					weapon.ConfirmInRangeTargets(data);
					var targets = new List<ObjectBase>();
					foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(true))
					{
						if (o.isAlive && weapon.IsInRangeTarget(o)) targets.Add(o);
					}
					if (targets.Count == 0) continue;
					bool done = false;
					ObjectBase shooter = attacker;
					Weapon w = weapon;
					weapon.ShootBullets(targets.ToArray(),
						(t, id) => Hit(shooter, w, t),
						(t, id) => { Hit(shooter, w, t); done = true; });
					while (!done) yield return null;
				}
			}
			StartNextPhase(Infomation.PhaseID.SHOW_ATTACK_RESULT, data);
			Finished();
		}

		static void Hit(ObjectBase attacker, Weapon weapon, ObjectBase target)
		{
			if (target == null || !target.isAlive) return;
			int damage = CalculateDamage(attacker, weapon, target);
			target.ReceiveDamage(damage);
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			if (ui != null && attacker.Team == Infomation.TeamID.USER)
			{
				ui.AddTotalDamageToTurnResult(damage);
				if (!target.isAlive) ui.IncrementKillCountToTurnResult();
			}
		}
	}
}
