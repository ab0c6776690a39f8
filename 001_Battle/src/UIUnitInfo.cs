using UnityEngine;

/// <summary>A unit's HP gauge on the HUD: which unit, its HP ratio, where it shows, whether it shows and for which co-op player.</summary>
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

	public UIUnitInfo(int unitId, int hp, int team, bool isDead)
	{
		UniqueId = unitId;
		Hp = hp;
		Team = team;
		IsDead = isDead;
		Visible = !isDead;
	}

	public void SetHPScreenPos(Vector3 pos) { ScreenPos = pos; }
	public void SetHP(float hp) { Hp = hp; }
	public void SetMultiPlayer(bool isMulti, int userId) { IsMultiPlayer = isMulti; MultiUserId = userId; }
	public void SetVisibility(bool visible) { Visible = visible && !IsDead; }
	public void DeadClearInfo() { IsDead = true; Visible = false; }
}
