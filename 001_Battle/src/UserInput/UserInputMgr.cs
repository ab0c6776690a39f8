using UnityEngine;
using Battle;
using brivovio;
using GridInput;

namespace UserInput
{
	/// <summary>
	/// The battle's touch input (on the battle scene): whether the user may act, the locks that
	/// dialogs, skills and turn changes put on it, the buttons' states, the HUD mode and auto play.
	/// A touch on a user unit selects it and shows its range (the grid in its touch colour, the cells
	/// it can reach); a drag released on another cell moves it there through Battle.InputPhase (in a
	/// co-op user turn through Battle.Multi.PlayerInputPhase, which sends it to the others); a long
	/// press opens the unit info dialog, the next touch closes it. Touches hit the ground (stagePlane)
	/// through the game camera.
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
		public ObjectBase.MoveGridData[] rangeGrids = new ObjectBase.MoveGridData[0];	// the selected unit's reachable cells
		public Vector3 dragGrid;

		public const int GROUND_LAYER = 10;				// StageBGManager's stagePlane
		public const float LONG_PRESS_TIME = 0.5f;		// seconds held still on a unit for its info dialog
		int _pressedUnitId, _infoUnitId;

		public void Clear() { ClearCurrentSelectCircle(); }
		public void ClearInputInfoAndUnitMove() { ClearCurrentSelectCircle(); }
		public void ClearNowUnitTypeDisplay() { }
		public void ClearCurrentSelectCircle()
		{
			selectedUnitId = 0;
			rangeGrids = new ObjectBase.MoveGridData[0];
			if (UIMgr.BattleUIManager.Instance != null && UIMgr.BattleUIManager.Instance.GetFacePanel(0) != null) UIMgr.BattleUIManager.Instance.SelectNoUnit();
			if (StageBGManager.Instance != null && StageBGManager.Instance.isInitialized) StageBGManager.Instance.GridTouchOFF();
		}

		/// <summary>The cell under a screen position (the camera ray on the ground); false off the grid.</summary>
		static bool TouchGrid(Vector2 screen, out Vector3 grid)
		{
			grid = Vector3.zero;
			Vector3 world;
			return game.GameCamera.Instance != null && GridManager.Instance != null
				&& game.GameCamera.Instance.GetMainCameraRayHitTest(screen, GROUND_LAYER, out world) && GridManager.Instance.GetWorldToGridMap(world, out grid);
		}

		void Update()
		{
			UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
			if (_infoUnitId != 0 && ui != null && ui._unitInfoObj != null) { ui.CreateUnitInfoDlg(_infoUnitId, 0, false); _infoUnitId = 0; }
			bool coop = Battle.Multi.PlayerInputPhase.IsWaitingUserInput();	// a co-op user turn: the input goes through the co-op input phase
			if (!(coop || InputPhase.IsWaitingUserInput()) || !isInputEnabled) return;
			Vector2 pos = Vector2.zero;
			Vector3 grid;
			ObjectBase unit = null;
			if (TBinput.GetBeganPosition(0, ref pos))
			{
				_pressedUnitId = 0;
				if (mode == Mode.UNIT_DETAIL) { ui.CloseUnitInfoDlg(); ui.DisAppearUnitInfoDlg(); return; }
				if (!TouchGrid(pos, out grid) || !GridManager.Instance.GatObjectOnGrid(grid, ref unit) || unit.Team != Infomation.TeamID.USER) return;
				_pressedUnitId = selectedUnitId = unit.uniqueId;
				dragGrid = unit.GetGridPosition();
				rangeGrids = unit.CheckGridMap();
				ui.SelectUnit(unit.uniqueId, unit.playerId);
				StageBGManager.Instance.GridTouchON();
			}
			else if (selectedUnitId != 0 && TBinput.GetMovePosition(0, ref pos) && TouchGrid(pos, out grid))
			{
				if (grid != dragGrid) _pressedUnitId = 0;	// a drag is no long press
				dragGrid = grid;
				if (_pressedUnitId != 0 && TBinput.GetTouchTime(0) >= LONG_PRESS_TIME)
				{
					_infoUnitId = _pressedUnitId;
					_pressedUnitId = 0;
					if (ui._unitInfoObj == null) ui.StartLoadUnitDetailBundle();
				}
			}
			if (TBinput.GetEndPosition(0, ref pos) && selectedUnitId != 0 && _infoUnitId == 0 && mode == Mode.UNIT_MODEL && TouchGrid(pos, out grid)
				&& grid != rangeGrids[0].grid.ToVector3() && (coop ? Battle.Multi.PlayerInputPhase.RequestMove(selectedUnitId, grid) : InputPhase.RequestMove(selectedUnitId, grid)))
			{
				ClearCurrentSelectCircle();
			}
		}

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
			if (!auto) { canUserInput = true; UserInputEnableIfCanUserInputEnable(); }
		}

		public void CallUseEspAsSeverEnd(int uniqueId) { lastSkillEndUnitId = uniqueId; }
	}
}
