using UnityEngine;

/// <summary>A unit's HP gauge on the HUD: which unit, its HP ratio, where it shows, whether it shows and for which co-op player.
/// Its widget (prefab Prefabs/UnitInfo_HP, under the HUD's UnitInfo_Set) shows that state: the gauge's fill is the HP over
/// the HP the unit came with; it goes when the unit dies.</summary>
public class UIUnitInfo
{
	public int UniqueId { get; private set; }
	public int Team { get; private set; }
	public float Hp { get; private set; }
	public bool IsDead { get; private set; }
	public bool Visible { get; private set; }
	public Vector3 ScreenPos { get; private set; }
	public bool IsMultiPlayer { get; private set; }
	public int MultiUserId { get; private set; }

	float _maxHp;
	GameObject _widget;
	UISprite _gauge;

	public UIUnitInfo(int unitId, int hp, int team, bool isDead)
	{
		UniqueId = unitId;
		Hp = hp;
		Team = team;
		IsDead = isDead;
		Visible = !isDead;
		_maxHp = Mathf.Max(1, hp);
		GameObject parent = GameObject.Find("2DUI/IngameUI_Set02/UnitInfo_Set");
		if (parent != null)
		{
			_widget = Object.Instantiate(Resources.Load("Prefabs/UnitInfo_HP")) as GameObject;
			_widget.name = "UnitInfo_" + unitId;
			_widget.transform.parent = parent.transform;
			_gauge = _widget.transform.Find("Gauge_HP").GetComponent<UISprite>();
		}
		Refresh();
	}

	public void SetHPScreenPos(Vector3 pos) { ScreenPos = pos; Refresh(); }
	public void SetHP(float hp) { Hp = hp; Refresh(); }
	public void SetMultiPlayer(bool isMulti, int userId) { IsMultiPlayer = isMulti; MultiUserId = userId; }
	public void SetVisibility(bool visible) { Visible = visible && !IsDead; Refresh(); }
	public void DeadClearInfo()
	{
		IsDead = true; Visible = false;
		if (_widget != null) Object.Destroy(_widget);
	}

	void Refresh()
	{
		if (_widget == null) return;
		_widget.SetActive(Visible);
		_widget.transform.localPosition = ScreenPos;
		_gauge.fillAmount = Hp / _maxHp;
	}
}
