using System;

/// <summary>
/// The common dialog that UIToolCommon.CreateCommonDialog makes, with per-button click calls and
/// the fixed contents the battle asks for by name.
/// </summary>
public class CommonDlgCtrl002 : CommonDlgCtrl001
{
	// Fixed dialogs: the value is the UIMessageTable row.
	public enum ContentsType
	{
		RETREAT_QUESTION = 4,
	}

	public void CommonDlg02_Initialize(bool inGame, int msgId, CommonDlg_EndCallback endCallback, bool useFade = true, bool sameCanvas = false, string fadeName = "FADE_SCREEN", int fadeOrder = 1)
	{
		_atSameCanvas = sameCanvas;
		Setup(inGame, msgId, endCallback, useFade, fadeName, fadeOrder);
	}

	public void CommonDlg02_Initialize(bool inGame, ContentsType contents, CommonDlg_EndCallback endCallback, bool useFade = true, bool sameCanvas = false, string fadeName = "FADE_SCREEN", int fadeOrder = 1)
	{
		CommonDlg02_Initialize(inGame, (int)contents, endCallback, useFade, sameCanvas, fadeName, fadeOrder);
	}

	public void SetClickCallL(Action call) { _clickL = call; }
	public void SetClickCallR(Action call) { _clickR = call; }
	public void SetClickCallC(Action call) { _clickC = call; }
}
