using UnityEngine;

/// <summary>
/// One turn-result banner (kill, combo or damage count): it shows for SHOW_TIME, then reports
/// IsRestartTime; FrameOut removes it.
/// </summary>
public class TurnResultCtrl : MonoBehaviour
{
	public enum TURNRESULT_TYPE { KILL, COMBO, DAMAGE }

	public const float SHOW_TIME = 0.5f;

	public TURNRESULT_TYPE type;
	float _time;

	public void Initilize(TURNRESULT_TYPE type) { this.type = type; _time = 0f; }

	void Update() { _time += Time.deltaTime; }

	public bool IsRestartTime() { return _time >= SHOW_TIME; }

	public void FrameOut() { Destroy(gameObject); }
}
