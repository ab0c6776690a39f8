using UnityEngine;
using Battle;

namespace UserInput
{
	/// <summary>
	/// The battle's touch input (on the battle scene): whether the user may act, the locks that
	/// dialogs, skills and turn changes put on it, the buttons' states, the HUD mode and auto play.
	/// The commands themselves reach the battle through Battle.InputPhase.
	/// </summary>
	public class UserInputMgr : TBsingletonMonoBehaviour<UserInputMgr>
	{
		public enum Mode { UNIT_MODEL, UNIT_DETAIL }
		public enum BUTTON_TYPE { MENU, ATTACK, AUTO, MAX }

		public bool canUserInput = true;
		public bool isInputEnabled = true;
		public bool isBackKeyEnabled = true;
		public Mode mode = Mode.UNIT_MODEL;
		public readonly bool[] buttonEnabled = { true, true, true };
		public DlgCtrlBase currentDialog;
		public Rect dialogRect;
		public int selectedUnitId;
		public int lastSkillEndUnitId;

		public void Clear() { selectedUnitId = 0; }
		public void ClearInputInfoAndUnitMove() { selectedUnitId = 0; }
		public void ClearNowUnitTypeDisplay() { }
		public void ClearCurrentSelectCircle() { selectedUnitId = 0; }

		public void ButtonDisable() { for (int i = 0; i < buttonEnabled.Length; i++) buttonEnabled[i] = false; }
		public void AttackButtonDisable() { buttonEnabled[(int)BUTTON_TYPE.ATTACK] = false; }
		public void SetButtonEnable(BUTTON_TYPE type, bool enable) { buttonEnabled[(int)type] = enable; }
		public void UpdateAutoButtonEnabled() { buttonEnabled[(int)BUTTON_TYPE.AUTO] = canUserInput; }

		public void UserInputDisable() { isInputEnabled = false; }
		public void DisableCanUserInputEnable() { canUserInput = false; }
		/// <summary>Input comes back only while the user may act; true when it did.</summary>
		public bool UserInputEnableIfCanUserInputEnable()
		{
			if (canUserInput) isInputEnabled = true;
			return canUserInput;
		}

		public void DisableBackKeyControl() { isBackKeyEnabled = false; }
		public void EnableBackKeyControl() { isBackKeyEnabled = true; }

		public void SetMode(Mode m) { mode = m; }

		public void showDialog(DlgCtrlBase dlg) { currentDialog = dlg; }
		public void DestroyDialog() { currentDialog = null; }
		public void SetDlgRect(float left, float bottom, float right, float top) { dialogRect = new Rect(left, bottom, right - left, top - bottom); }

		/// <summary>Auto play: the AI plays the user's turns.</summary>
		public void ChangeAuto(bool auto) { if (DataAccessor.Instance != null) DataAccessor.Instance.isAutoMode = auto; }

		/// <summary>A unit's skill has ended (auto: played by the AI); the user may act again.</summary>
		public void CallUseSkillEnd(ObjectBase unit, bool auto)
		{
			lastSkillEndUnitId = unit != null ? unit.uniqueId : 0;
			if (!auto) canUserInput = true;
		}

		public void CallUseEspAsSeverEnd(int uniqueId) { lastSkillEndUnitId = uniqueId; }
	}
}
