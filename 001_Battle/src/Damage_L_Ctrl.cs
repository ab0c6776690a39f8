using UnityEngine;

/// <summary>The large damage (or heal) figure of an attack: it adds up the damage, shows once told, and clears after CLEAR_TIME when ordered.</summary>
public class Damage_L_Ctrl : MonoBehaviour
{
	public const float CLEAR_TIME = 1.0f;

	public bool _isCure;
	public int totalDamage;
	public bool isView;
	public bool isLeft;
	float _clearTimer = -1f;

	public void SetFistView() { isView = true; }

	public void AddDamage(int damage)
	{
		totalDamage += damage;
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null) label.text = totalDamage.ToString();
	}

	public void SetClearOrder(bool isLeftDisp) { isLeft = isLeftDisp; _clearTimer = CLEAR_TIME; }

	void Update()
	{
		if (_clearTimer < 0f) return;
		_clearTimer -= Time.deltaTime;
		if (_clearTimer < 0f) Destroy(gameObject);
	}
}
