using UnityEngine;
using AttractInput;

namespace UnitDetail
{
	/// <summary>
	/// The unit detail's views (UIParam 215, "UnitDetailBase"): the status, weapon and skill pages filled from the
	/// master tables and the touched unit's data, the lock buttons, the illustration and its full page, and the
	/// weapon level-up display (ratio gauges, the level-up mark that fades out).
	/// </summary>
	public class UnitDetailLayout
	{
		public enum ACTIVE_TAB { STATUS = 0, WEAPON = 1, SKILL = 2 }

		// Weapon ratios shown as gauges: attack, defence, critical (UnitClassData AtkRatio, DefRatio, CriticalRatio).
		const int RATIO_MAX = 10;
		static readonly string[] PAGES = { "Status_Set", "Weapon_Set", "Skill_Set" };
		static readonly string[] TABS = { "tab_unitdetail_status_a", "tab_unitdetail_EQUIP_a", "tab_unitdetail_SKILL_a" };

		UnitDetailMain2 _main;
		GameObject _root;
		int _uniqueId, _unitId, _weaponLevel;
		ACTIVE_TAB _tab = ACTIVE_TAB.STATUS;
		float _illustScale = 1f, _pinchDistance;

		public void Initialize(UnitDetailMain2 main)
		{
			_main = main;
		}

		GameObject Find(string name) { return AttractUserInput.Singleton.SearchObject(_root, name); }

		void SetLabel(string name, string text)
		{
			GameObject obj = Find(name);
			if (obj != null) obj.GetComponent<UILabel>().text = text;
		}

		void SetActive(string name, bool active)
		{
			GameObject obj = Find(name);
			if (obj != null) obj.SetActive(active);
		}

		// Fills the pages for the touched unit: an owned unit from its data, a directory entry from the tables (level 1).
		public void SettingInit(GameObject detailObject)
		{
			_root = detailObject;
			int list = 0;
			bool directory = false;
			UnitDataInfo.UnitClassData data = null;
			ComposeMgr.UnitComposeManager.Instance.GetCurrentTouch(ref _uniqueId, ref _unitId, ref list, ref directory, ref data);
			int level = data != null ? data.Level : 1;

			SetLabel("Label_UnitName", g_db.CharacterProfile.get_charName(g_db.UnitParam.profile(_unitId)));
			SetLabel("Label_Lv", level + "/" + g_db.UnitParam.get_levelMax(_unitId));
			SetLabel("Label_Type", g_db.UnitType.get_typeName(g_db.UnitParam.get_type(_unitId)));
			SetLabel("Label_Rarity", g_db.UnitParam.get_rarity(_unitId).ToString());
			SetLabel("Label_HP", (UnitDataCalculation.CalcHpGrowthParam(_unitId, level) + (data != null ? data.HPBonus : 0)).ToString());
			SetLabel("Label_ATK", (UnitDataCalculation.CalcViewAtkValueGrowthParam(_unitId, level) + (data != null ? data.ATKBonus : 0)).ToString());
			SetLabel("Label_Move", g_db.UnitParam.get_moveValue(_unitId).ToString());
			SetLabel("Label_Charisma", g_db.UnitParam.get_charisma(_unitId).ToString());

			SetLabel("Label_WeaponName", g_db.WeaponParam.get_weaponName(g_db.UnitParam.get_weapons(_unitId, 0)));
			_weaponLevel = _uniqueId > 0 ? UnitDataInfo.GetWeaponLevel(_uniqueId) : 1;
			SetLabel("Label_WeaponLv", _weaponLevel.ToString());
			AddWeaponRatioGauge(0, data != null ? data.AtkRatio : 0);
			AddWeaponRatioGauge(1, data != null ? data.DefRatio : 0);
			AddWeaponRatioGauge(2, data != null ? data.CriticalRatio : 0);
			SetActive("Font_WeaponLvUp", false);

			int skill = g_db.UnitParam.get_Skill(_unitId);
			SetLabel("Label_SkillName", skill > 0 ? g_db.SkillParam.get_skillName(skill) : string.Empty);
			SetLabel("Label_SkillText", skill > 0 ? UnitDataInfo.GetSkillExampleText(_unitId) : string.Empty);
			int ability = g_db.UnitParam.get_ability(_unitId, 0);
			SetLabel("Label_AbilityName", ability > 0 ? g_db.AbilityParam.get_name(ability) : string.Empty);
			SetLabel("Label_AbilityText", ability > 0 ? g_db.AbilityParam.get_text(ability) : string.Empty);
		}

		// A unit without attribute has only its status: no tabs, no weapon or skill page.
		public void UnAttributedUnitSetting()
		{
			for (int i = 0; i < TABS.Length; i++) SetActive(TABS[i], false);
			SetActive(PAGES[(int)ACTIVE_TAB.WEAPON], false);
			SetActive(PAGES[(int)ACTIVE_TAB.SKILL], false);
		}

		public void TabActive(ACTIVE_TAB tab)
		{
			_tab = tab;
			for (int i = 0; i < PAGES.Length; i++) SetActive(PAGES[i], i == (int)tab);
		}

		public int CheckActiveTab() { return (int)_tab; }

		public void LockObjectActive(bool active) { SetActive("btn_locked", active); }
		public void UnLockObjectActive(bool active) { SetActive("btn_unlocked", active); }
		public void Lock_n_UnLockObjectActive(bool active)
		{
			LockObjectActive(active);
			UnLockObjectActive(active);
		}

		// Brightness of the illustration (1 when the directory entry is open, darker otherwise).
		public void SetCharacterNormal(float ratio)
		{
			GameObject illust = Find("Character_Illust");
			if (illust != null) illust.GetComponent<UIWidget>().color = new Color(ratio, ratio, ratio, 1f);
		}

		public void CharaIllustFullActive(bool active)
		{
			_illustScale = 1f;
			_pinchDistance = 0f;
			SetActive("Chara_FullIllust", active);
			GameObject large = Find("Character_Illust_L");
			if (large != null) large.transform.localScale = Vector3.one;
		}

		// Two fingers on the full illustration scale it (1 to 3 times) by how far they spread.
		public void OnUpdateScaleUpIllust()
		{
			Vector2 a = Vector2.zero, b = Vector2.zero;
			if (!brivovio.TBinput.GetMovePosition(0, ref a) || !brivovio.TBinput.GetMovePosition(1, ref b))
			{
				_pinchDistance = 0f;
				return;
			}
			float distance = Vector2.Distance(a, b);
			if (_pinchDistance > 0f) _illustScale = Mathf.Clamp(_illustScale * distance / _pinchDistance, 1f, 3f);
			_pinchDistance = distance;
			GameObject large = Find("Character_Illust_L");
			if (large != null) large.transform.localScale = new Vector3(_illustScale, _illustScale, 1f);
		}

		// Gauge index (0 attack, 1 defence, 2 critical) shows value of RATIO_MAX.
		public void AddWeaponRatioGauge(int index, int value)
		{
			SetLabel(string.Format("Label_Ratio_{0:000}", index + 1), value.ToString());
			GameObject gauge = Find(string.Format("Gauge_Ratio_{0:000}", index + 1));
			if (gauge != null) gauge.GetComponent<UISprite>().fillAmount = (float)value / RATIO_MAX;
		}

		// The weapon level from the unit list; after a level-up the level-up mark shows.
		public void UpdateWeaponLv()
		{
			int level = _uniqueId > 0 ? UnitDataInfo.GetWeaponLevel(_uniqueId) : 1;
			SetLabel("Label_WeaponLv", level.ToString());
			if (level > _weaponLevel)
			{
				GameObject mark = Find("Font_WeaponLvUp");
				if (mark != null)
				{
					mark.SetActive(true);
					mark.GetComponent<TweenAlpha>().PlayForward();
				}
			}
			_weaponLevel = level;
		}

		// The level-up mark fades out; IsEndLevelUpAnimDisAppear tells when it has.
		public void DisableWeaponLevelUpAnim()
		{
			GameObject mark = Find("Font_WeaponLvUp");
			if (mark != null && mark.activeSelf) mark.GetComponent<TweenAlpha>().PlayReverse();
		}

		public bool IsEndLevelUpAnimDisAppear()
		{
			GameObject mark = Find("Font_WeaponLvUp");
			return mark == null || !mark.activeSelf || !mark.GetComponent<TweenAlpha>().enabled;
		}

		public void DisAbleLevelUpFont()
		{
			SetActive("Font_WeaponLvUp", false);
		}
	}
}
