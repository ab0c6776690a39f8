using System;
using UnityEngine;

/// <summary>
/// The common message dialog: header, text and button labels from one UIMessageTable row. A row
/// with a left or right button text shows Btn_Dialog_L/R, any other row only Btn_Dialog_C. A press
/// records the button in _inputBtnType, runs the click call set for it, and closes the dialog: the
/// open tweens play back, then the fade behind it goes, the end callback runs and the object is
/// destroyed. Only the first press counts.
/// </summary>
public class CommonDlgCtrl001 : MonoBehaviour
{
	public delegate void CommonDlg_EndCallback();

	public enum INPUTBTN_TYPE
	{
		NONE = 0,
		LEFT = 1,
		RIGHT = 2,
		CENTER = 3,
	}

	public INPUTBTN_TYPE _inputBtnType = INPUTBTN_TYPE.NONE;
	// True when the dialog opens over a caller's dialog on the same canvas: that caller's fade
	// (the same name) stays when this dialog closes.
	public bool _atSameCanvas;

	protected CommonDlg_EndCallback _endCallback;
	protected Action _clickL, _clickR, _clickC;
	private MenuCommon.ScreenFade _fade;
	private string _fadeName;
	private bool _tapLock;

	public void CommonDlg01_Initialize(bool inGame, int msgId, CommonDlg_EndCallback endCallback, bool useFade)
	{
		Setup(inGame, msgId, endCallback, useFade, "FADE_SCREEN", 1);
	}

	// inGame: the dialog belongs to the battle UI, which has its own fade; out of the battle a
	// fade screen of the given name and order goes behind the dialog when useFade is set.
	protected void Setup(bool inGame, int msgId, CommonDlg_EndCallback endCallback, bool useFade, string fadeName, int fadeOrder)
	{
		_endCallback = endCallback;
		_inputBtnType = INPUTBTN_TYPE.NONE;
		_tapLock = false;

		UIToolCommon.SetLabelText(transform.Find("Label_DialogHeader"), g_db.UIMessageTable.get_header(msgId));
		UIToolCommon.SetLabelText(transform.Find("Label_Text_001"), g_db.UIMessageTable.get_message(msgId));
		string textL = g_db.UIMessageTable.get_btnL_Text(msgId);
		string textR = g_db.UIMessageTable.get_btnR_Text(msgId);
		bool twoButtons = !string.IsNullOrEmpty(textL) || !string.IsNullOrEmpty(textR);
		SetupButton("Btn_Dialog_L", twoButtons, textL, new EventDelegate(OnClick_BtnL));
		SetupButton("Btn_Dialog_R", twoButtons, textR, new EventDelegate(OnClick_BtnR));
		SetupButton("Btn_Dialog_C", !twoButtons, g_db.UIMessageTable.get_btnC_Text(msgId), new EventDelegate(OnClick_BtnC));

		if (useFade && !inGame)
		{
			_fadeName = fadeName;
			_fade = new MenuCommon.ScreenFade();
			_fade.CreateScreenFade("2DUI/dlgPanel", fadeOrder, 0.7f, fadeName);
		}
		PlayTweens(true);
	}

	private void SetupButton(string name, bool visible, string text, EventDelegate del)
	{
		Transform btn = transform.Find(name);
		if (btn == null) return;
		btn.gameObject.SetActive(visible);
		if (!visible) return;
		UIToolCommon.SetUIButtonClickEvent(btn, del);
		UIToolCommon.SetLabelText(btn.Find("Label_BtnTxt"), text);
	}

	public void SetOverWriteMainText(string text)
	{
		UIToolCommon.SetLabelText(transform.Find("Label_Text_001"), text);
	}

	public void OnClick_BtnL() { Press(INPUTBTN_TYPE.LEFT, _clickL); }
	public void OnClick_BtnR() { Press(INPUTBTN_TYPE.RIGHT, _clickR); }
	public void OnClick_BtnC() { Press(INPUTBTN_TYPE.CENTER, _clickC); }

	private void Press(INPUTBTN_TYPE type, Action click)
	{
		if (_tapLock) return;
		_tapLock = true;
		_inputBtnType = type;
		if (click != null) click();
		PlayDisAppear();
	}

	// Plays the open tweens back; the dialog ends when the alpha tween finishes, at once without one.
	public void PlayDisAppear()
	{
		_tapLock = true;
		TweenAlpha alpha = GetComponent<TweenAlpha>();
		PlayTweens(false);
		if (alpha != null)
		{
			alpha.onFinished.Clear();
			alpha.onFinished.Add(new EventDelegate(EndClearAnimation));
		}
		else
		{
			EndClearAnimation();
		}
	}

	private void PlayTweens(bool forward)
	{
		TweenAlpha alpha = GetComponent<TweenAlpha>();
		if (alpha != null) alpha.Play(forward);
		TweenScale scale = GetComponent<TweenScale>();
		if (scale != null) scale.Play(forward);
	}

	public void EndClearAnimation()
	{
		if (_fade != null && !_atSameCanvas)
		{
			_fade.DeleteScreenFade(_fadeName);
		}
		if (_endCallback != null)
		{
			_endCallback();
		}
		Destroy(gameObject);
	}
}
