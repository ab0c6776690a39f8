using UnityEngine;

/// <summary>
/// One face panel of the HUD (a unit of a player's platoon): which unit and player, its state
/// (selected, dead, skill ready, withdrawn), the slot roll at the start and the unit info dialog.
/// Its widgets show that state: the unit's face (UnitParam.faceIconName) and the dead, current and skill-ready marks.
/// </summary>
public class UnitFacePanel : MonoBehaviour
{
	public int UnitId;		// uniqueId of the unit on the field
	public int Sort;		// the player (user id) the unit belongs to
	public bool IsDead;
	public bool isCurrent;
	public bool isWithdrawn;
	public bool isDisplayed;
	public bool isMultiActiveVisible = true;
	public bool isEspActive;
	public int espType;
	public bool isInfoDlgOpen;
	public int giveType;
	public int panelNo;		// its slot on the HUD
	public bool isSkillReady;	// the unit's skill countdown is over

	UISprite _face;
	GameObject _deadMark, _currentMark, _skillReadyMark;

	void Start()
	{
		UIMgr.BattleUIManager.Instance.SetFaceObject(this, panelNo);
		_face = transform.Find("Win_FacePanel_ChrFace01").GetComponent<UISprite>();
		_deadMark = transform.Find("Spr_Dead").gameObject;
		_currentMark = transform.Find("Spr_Current").gameObject;
		_skillReadyMark = transform.Find("Spr_SkillReady").gameObject;
	}

	/// <summary>Takes the unit of its slot (the platoon's main slots in order) once the battle has made it, then follows its skill countdown.</summary>
	void Update()
	{
		Battle.SystemInfomation info = Battle.SystemInfomation.Instance;
		if (UnitId == 0 && info != null && info.initialized)
		{
			Battle.ObjectBase unit = info.unitDataManager.GetActiveUnit(panelNo).target;
			if (unit != null) { UnitId = unit.uniqueId; Sort = unit.playerId; }
		}
		Battle.ObjectBase obj = UnitId != 0 && Battle.ObjectList.Instance != null ? Battle.ObjectList.Instance.GetObject(UnitId) : null;
		if (obj != null && obj.unitId > 0) _face.spriteName = g_db.UnitParam.get_faceIconName(obj.unitId);
		isSkillReady = obj != null && obj.isAlive && obj.SkillId > 0 && obj.SkillTurn() == 0;
	}

	/// <summary>The widgets show the state as this frame left it.</summary>
	void LateUpdate()
	{
		_face.gameObject.SetActive(UnitId != 0);
		_deadMark.SetActive(IsDead);
		_currentMark.SetActive(isCurrent);
		_skillReadyMark.SetActive(isSkillReady && !IsDead);
	}

	public void setCurrentScale(bool animate) { isCurrent = true; }
	public void ClearCurrentScale(bool animate) { isCurrent = false; }
	public void SetDead() { IsDead = true; isCurrent = false; }
	/// <summary>Its player has left the co-op battle: the panel's withdrawal text shows.</summary>
	public void SetMultiWithdrawalText()
	{
		isWithdrawn = true;
		Transform text = transform.Find("Label_Withdrawal");
		if (text != null) text.gameObject.SetActive(true);
	}

	/// <summary>A new unit takes this dead panel (a sub unit entering, or a revive).</summary>
	public void SetReCharacter(int uniqueId, int giveType)
	{
		UnitId = uniqueId;
		this.giveType = giveType;
		IsDead = false;
	}

	public void DisplayPanelGo() { isDisplayed = true; }
	public void SetMultiActiveVisiblliy(bool visible) { isMultiActiveVisible = visible; }

	/// <summary>The slot roll ends at once (no art); the manager counts the ends.</summary>
	public void StartSlot(UIMgr.BattleUIManager.SlotEndManage.SlotEndCallBack onEnd) { if (onEnd != null) onEnd(); }

	/// <summary>A tap uses the unit's ready skill in the user's input (a co-op user turn: through the co-op input phase).</summary>
	void OnClick()
	{
		if (Battle.Multi.PlayerInputPhase.IsWaitingUserInput()) Battle.Multi.PlayerInputPhase.RequestSkill(UnitId);
		else Battle.InputPhase.RequestSkill(UnitId);
	}

	public void ActiveESPEffect() { isEspActive = true; }
	public void SetFacePanelESP(int userId, int type) { espType = type; isEspActive = type != 0; }
	public void SetDispInfoDlg() { isInfoDlgOpen = true; }
	public void ClearDispInfoDlg() { isInfoDlgOpen = false; }
	public void ShowUnitInfoDialog() { if (UIMgr.BattleUIManager.Instance != null) UIMgr.BattleUIManager.Instance.StartLoadUnitDetailBundle(); }
}
