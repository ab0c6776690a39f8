using UnityEngine;

/// <summary>
/// The main menu window (UIToolCommon.CreateMainMenuWindow): its buttons stay off while a screen
/// initializes, the menu panel opens and closes with the window's tweens (group 0), and the window
/// can be told to switch itself off once a closing animation ends. current is the screen the
/// menu was opened from.
/// </summary>
public class MenuControl : MonoBehaviour
{
	public enum MENUSCENE
	{
		NONE = 0,
		COMPOSE = 1,
		SHOP = 2,
	}

	public MENUSCENE current = MENUSCENE.NONE;
	private bool _dispMenu;
	private bool _disableOrder;

	// inputLock: the buttons stay off until InitializeEnd.
	public void Initialize(bool inputLock)
	{
		_dispMenu = false;
		_disableOrder = false;
		SetButtons(!inputLock);
	}

	public void InitializeEnd()
	{
		SetButtons(true);
	}

	private void SetButtons(bool enable)
	{
		if (AttractInput.AttractUserInput.Singleton != null)
		{
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(gameObject, enable, true);
		}
	}

	public bool GetDispMenu() { return _dispMenu; }

	// Opens a closed menu and closes an open one.
	public void AnimationMenu()
	{
		_dispMenu = !_dispMenu;
		UIToolCommon.PlayAllChildTween(gameObject, _dispMenu, false, 0);
	}

	public void SetDisableOrder() { _disableOrder = true; }

	void Update()
	{
		if (!_disableOrder) return;
		foreach (UITweener t in GetComponentsInChildren<UITweener>()) if (t.enabled) return;
		_disableOrder = false;
		gameObject.SetActive(false);
	}
}
