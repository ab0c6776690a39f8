using UnityEngine;
using Battle;

/// <summary>
/// The unit info dialog of the battle (a long press on a unit): it shows one living unit's name,
/// HP and attack; a second request while it is open is refused. DisAppearDlg closes (hides) it.
/// </summary>
public class UnitInfoDlg : MonoBehaviour
{
	int _uniqueId = -1;
	bool _showing;

	/// <summary>Shows the unit (uid on the field); false when the dialog is busy or the unit is gone.</summary>
	public bool ConfrimShow(int uiTable, int uniqueId, int actIndex, bool isRush)
	{
		if (_showing || ObjectList.Instance == null) return false;
		ObjectBase unit = ObjectList.Instance.GetObject(uniqueId);
		if (unit == null || !unit.isAlive) return false;
		_uniqueId = uniqueId;
		_showing = true;
		gameObject.SetActive(true);
		SetLabel("Name", unit.unitId > 0 ? g_db.CharacterProfile.get_charName(g_db.UnitParam.profile(unit.unitId)) : string.Empty);
		SetLabel("HP", unit.battleData.hp + "/" + unit.battleData.maxHp);
		SetLabel("Attack", unit.currentAttack.ToString());
		return true;
	}

	void SetLabel(string name, string text)
	{
		Transform t = transform.Find(name);
		if (t == null)
		{
			t = new GameObject(name).transform;
			t.parent = transform;
			t.gameObject.AddComponent<UILabel>();
		}
		t.GetComponent<UILabel>().text = text;
	}

	/// <summary>Keeps the HP line current while open; a unit that died closes the dialog.</summary>
	public void OnUpdate()
	{
		if (!_showing) return;
		ObjectBase unit = ObjectList.Instance != null ? ObjectList.Instance.GetObject(_uniqueId) : null;
		if (unit == null || !unit.isAlive) { DisAppearDlg(); return; }
		SetLabel("HP", unit.battleData.hp + "/" + unit.battleData.maxHp);
	}

	public void DisAppearDlg()
	{
		_showing = false;
		_uniqueId = -1;
		gameObject.SetActive(false);
	}

	/// <summary>The unit shown, -1 when closed.</summary>
	public int GetShowingUniqueId() { return _uniqueId; }
}
