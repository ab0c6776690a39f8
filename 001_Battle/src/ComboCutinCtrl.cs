/*
 * Shows a combo bonus multiplier cut-in and retires it on a timer. Initialize sets up the timer
 * and digit sprites and enters TWEEN. setLast(true) moves to FRAMEOUT and starts the timer. Once
 * past 0.61 seconds, Update calls PlayComboCutinTween with 4 and the current number, stops the
 * cut-in tween and enters END. After a further delay it deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboCutinCtrl : brivovio.TBmonoBehaviour
{
	private enum STATE
	{
		INIT,
		TWEEN,
		FRAMEOUT,
		END
	}

	public List<UITweener> tweenList;

	public List<UITweener> LoopPingPongList;

	private int m_callFramePerSec;

	private ComboCutinCtrl.CallBackMessage _message;

	protected GameObject _comboBonusObj;

	private int _siblingIndex;

	private float LOAD_COMPLEATE_WAIT;

	public bool loadend;

	private TBtime _timer;

	private ComboCutinCtrl.STATE _state;

	private int nowNum;

	public bool Initialize(int frame, int num)
	{
		this.loadend = false;
		this.tweenList = new List<UITweener>();
		this.LoopPingPongList = new List<UITweener>();
		this._timer = new TBtime();
		this.m_callFramePerSec = frame;
		this.LOAD_COMPLEATE_WAIT = 0.61f;
		this._comboBonusObj = base.transform.FindChild("ComboBonus/ATK_Set/Magnification_Set").gameObject;
		this.UpdateComboBonus(num);
		this.loadend = true;
		this._state = ComboCutinCtrl.STATE.TWEEN;
		return true;
	}

	public void UpdateComboBonus(int com)
	{
		Transform transform = this._comboBonusObj.transform.FindChild("Num_ComboBonus_01");
		Transform transform2 = this._comboBonusObj.transform.FindChild("Num_ComboBonus_10");
		int num = com;
		// Only the hundreds and tens digits are shown. For example, 250 gives 2 on
		// Num_ComboBonus_10 and 5 on Num_ComboBonus_01.
		int num2 = num / 100;
		int num3 = num / 10 - num2 * 10;
		transform.GetComponent<UISprite>().spriteName = "TurnResult_Num" + num3.ToString("D2");
		transform2.GetComponent<UISprite>().spriteName = "TurnResult_Num" + num2.ToString("D2");
		this.nowNum = com;
	}

	private void Update()
	{
		if (this.loadend)
		{
			this._timer.Update();
			if (this._timer.GetTime() > this.LOAD_COMPLEATE_WAIT && this._state == ComboCutinCtrl.STATE.FRAMEOUT)
			{
				UIMgr.BattleUIManager.Instance.PlayComboCutinTween(4, this.nowNum, true);
				UIMgr.BattleUIManager.Instance.StopComboCutinTween();
				this._state = ComboCutinCtrl.STATE.END;
			}
			// The END deadline grows with the frame count passed to Initialize. A value of 3 gives
			// 0.61 + 0.042 + 0.04 = 0.692 seconds.
			if (this._timer.GetTime() > this.LOAD_COMPLEATE_WAIT + 0.042f + 0.02f * (float)(this.m_callFramePerSec - 1) && this._state == ComboCutinCtrl.STATE.END)
			{
				this.DestroyObject();
			}
		}
	}

	public void setLast(bool isL)
	{
		if (isL)
		{
			this._state = ComboCutinCtrl.STATE.FRAMEOUT;
			this._timer.StartTime();
		}
	}

	public void DestroyObject()
	{
		// Deactivates the object rather than destroying it. Clearing loadend stops Update from
		// doing any more work.
		base.gameObject.SetActive(false);
		this.loadend = false;
	}

	public delegate void CallBackMessage();
}
