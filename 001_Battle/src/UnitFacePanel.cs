using UnityEngine;

/// <summary>
/// One face panel of the HUD (a unit of a player's platoon): which unit and player, its state
/// (selected, dead, skill ready, withdrawn), the slot roll at the start and the unit info dialog.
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

	void Start() { UIMgr.BattleUIManager.Instance.SetFaceObject(this, panelNo); }

	/// <summary>Takes the unit of its slot (the platoon's main slots in order) once the battle has made it.</summary>
	void Update()
	{
		Battle.SystemInfomation info = Battle.SystemInfomation.Instance;
		if (UnitId != 0 || info == null || !info.initialized) return;
		Battle.ObjectBase unit = info.unitDataManager.GetActiveUnit(panelNo).target;
		if (unit != null) { UnitId = unit.uniqueId; Sort = unit.playerId; }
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

	public void ActiveESPEffect() { isEspActive = true; }
	public void SetFacePanelESP(int userId, int type) { espType = type; isEspActive = type != 0; }
	public void SetDispInfoDlg() { isInfoDlgOpen = true; }
	public void ClearDispInfoDlg() { isInfoDlgOpen = false; }
	public void ShowUnitInfoDialog() { if (UIMgr.BattleUIManager.Instance != null) UIMgr.BattleUIManager.Instance.StartLoadUnitDetailBundle(); }
}
