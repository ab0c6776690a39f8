using UnityEngine;

/// <summary>
/// The co-op chat console on the battle HUD (on the chat view's object, UIParam 281): an open button and
/// the fixed-phrase console. The menu and the dialogs close it and lock its button while they are up, and
/// give both back when they close.
/// </summary>
public class MultiChatCtrl : Battle.BattleBehaviour
{
	static MultiChatCtrl s_instance;

	bool _isOpen;
	bool _openButtonEnabled = true;

	public bool IsOpen { get { return _isOpen; } }
	public bool IsOpenButtonEnabled { get { return _openButtonEnabled; } }

	/// <summary>The console of the battle scene, null when the battle has none (single play).</summary>
	public static MultiChatCtrl SearchObject() { return s_instance; }

	void Awake() { s_instance = this; }

	void OnDestroy() { if (s_instance == this) s_instance = null; }

	/// <summary>The open button: shows the console unless the button is locked.</summary>
	public void OpenConsole() { if (_openButtonEnabled) _isOpen = true; }

	public void CloseConsole() { _isOpen = false; }

	/// <summary>A phrase button ("Btn_Phrase_<n>"): sends fixed phrase n to the other players.</summary>
	public void OnClickPhrase(GameObject button) { CoopBattle.MultiChatManager.Instance.Send(int.Parse(button.name.Substring(11))); }

	public void DisableOpenButton() { _openButtonEnabled = false; }

	public void EnableOpenButton() { _openButtonEnabled = true; }

	/// <summary>Taps reach the console's buttons again (a dialog that was over them is gone).</summary>
	public void SetAllActiveCollider()
	{
		foreach (Collider c in GetComponentsInChildren<Collider>(true)) c.enabled = true;
	}
}
