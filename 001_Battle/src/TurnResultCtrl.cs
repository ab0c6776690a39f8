using UnityEngine;

/// <summary>
/// One turn-result banner (kill, combo or damage count): it shows the turn's count in its digit
/// sprites (the font's children 1.., ones first) for SHOW_TIME, then reports IsRestartTime;
/// FrameOut removes it.
/// </summary>
public class TurnResultCtrl : MonoBehaviour
{
	public enum TURNRESULT_TYPE { KILL, COMBO, DAMAGE }

	public const float SHOW_TIME = 0.5f;

	public TURNRESULT_TYPE type;
	float _time;

	public void Initilize(TURNRESULT_TYPE type) { this.type = type; _time = 0f; }

	void Start()
	{
		UIMgr.BattleUIManager ui = UIMgr.BattleUIManager.Instance;
		int count = type == TURNRESULT_TYPE.KILL ? ui.GetKillCountToTurnResult() : type == TURNRESULT_TYPE.COMBO ? ui.GetTotalComboToTurnResult() : ui.GetTotalDamageToTurnResult();
		int[] digits = ui.NumberNumData(count);
		Transform font = transform.GetChild(0);
		for (int i = 0; i < digits.Length && i + 1 < font.childCount; i++)
		{
			UISprite digit = font.GetChild(i + 1).GetComponent<UISprite>();
			digit.spriteName = "TurnResult_Num_" + digits[i];
			digit.color = Color.white;
		}
	}

	void Update() { _time += Time.deltaTime; }

	public bool IsRestartTime() { return _time >= SHOW_TIME; }

	public void FrameOut() { Destroy(gameObject); }
}
