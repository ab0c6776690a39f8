using UnityEngine;

/// <summary>
/// Shared UI helpers of the out-game screens. So far only the transfers that CommonMoveScene
/// calls before a scene change: each marks its shared UI object, when one exists, to survive the
/// next LoadLevel.
/// </summary>
public static class UIToolCommon
{
	private static GameObject _connecting;
	private static GameObject _loading;
	private static GameObject _mainFloorWindow;
	private static GameObject _mainMenuWindow;
	private static GameObject _mainStatusWindow;
	private static GameObject _mainBackBtn;
	private static GameObject _mainBackBtnHeader;
	private static GameObject _commonDialog;

	private static void Transfer(GameObject obj)
	{
		if (obj != null)
		{
			Object.DontDestroyOnLoad(obj);
		}
	}

	public static void ConnectingDontDestroyTransfer() { Transfer(_connecting); }
	public static void LoadingDontDestroyTransfer() { Transfer(_loading); }
	public static void MainFloorWindowTransfer() { Transfer(_mainFloorWindow); }
	public static void MainMenuWindowTransfer() { Transfer(_mainMenuWindow); }
	public static void MainStatusWindowTransfer() { Transfer(_mainStatusWindow); }
	public static void MainBackBtnTransfer() { Transfer(_mainBackBtn); }
	public static void MainBackBtnHeaderTransfer() { Transfer(_mainBackBtnHeader); }
	public static void CommonDialogTransfer() { Transfer(_commonDialog); }
}
