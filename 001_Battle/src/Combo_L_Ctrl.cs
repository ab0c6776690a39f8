/*
 * Shows a large combo counter built from two digit slots, each with two sprite children. AddCombo
 * counts up, sets the slot sprites and plays tween group 3. After SetClearOrder, Update waits over
 * one second and plays exit tween group 1 or 2. It destroys the GameObject once that group stops
 * or nothing is registered.
 */
using Common;
using System;
using UnityEngine;

public class Combo_L_Ctrl : brivovio.TBmonoBehaviour
{
	protected bool _clearOrder;

	private const int MAX_DISP_NUM = 2;

	private UnityEngine.GameObject[] _chains;

	private int _combo;

	private TBtime _timer;

	private bool _isFirst;

	private bool _isInAnim;

	private TweenController _tween;

	private int tweenAnimegroup
	{
		get
		{
			// Exit group 1 is used when SetClearOrder was passed true, group 2 otherwise.
			return (!this._isFirst) ? 2 : 1;
		}
	}

	private void Start()
	{
		this._clearOrder = false;
		this._combo = 0;
		this._chains = new UnityEngine.GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			this._chains[i] = base.transform.GetChild(i).gameObject;
		}
		// Starts invisible until SetFistView sets the alpha to 1.
		base.GetComponent<UIWidget>().alpha = 0f;
		this._tween = base.gameObject.AddComponent<TweenController>();
	}

	private void Update()
	{
		// The timer is null until SetClearOrder is called, so nothing happens before then.
		if (this._clearOrder && this._timer != null)
		{
			if (!this._isInAnim)
			{
				this._timer.Update();
				if (this._timer.GetTime() > 1f)
				{
					this._tween.Clear();
					this._tween.RegisterTweenAnimations(base.gameObject, this.tweenAnimegroup, false, true);
					this._tween.PlayFoward(true);
					this._timer.StopTime();
					this._isInAnim = true;
				}
			}
			else if (this._tween.IsStopAnimation(this.tweenAnimegroup) || this._tween.GetRegisterCount() <= 0)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public void SetFistView()
	{
		base.GetComponent<UIWidget>().alpha = 1f;
	}

	public void SetClearOrder(bool isl)
	{
		this._clearOrder = true;
		this._timer = new TBtime();
		this._timer.StartTime();
		this._isFirst = isl;
	}

	public void AddCombo()
	{
		this._combo++;
		int[] array = UIMgr.BattleUIManager.Instance.NumberNumData(this._combo);
		// Counts with three or more digits put the 09 sprite in both slots instead of their own
		// digits.
		if (array.Length > 2)
		{
			for (int i = 0; i < 2; i++)
			{
				this._chains[i].GetComponent<UIWidget>().alpha = 1f;
				string spriteName = "ComboCount_Num_L09";
				this._chains[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = spriteName;
				this._chains[i].transform.GetChild(1).GetComponent<UISprite>().spriteName = spriteName;
			}
		}
		else
		{
			for (int j = 0; j < array.Length; j++)
			{
				this._chains[j].GetComponent<UIWidget>().alpha = 1f;
				// A digit of 7 gives the sprite ComboCount_Num_L07. With a single digit, the
				// second slot is left as it was.
				string spriteName2 = string.Format("ComboCount_Num_L{0:00}", array[j]);
				this._chains[j].transform.GetChild(0).GetComponent<UISprite>().spriteName = spriteName2;
				this._chains[j].transform.GetChild(1).GetComponent<UISprite>().spriteName = spriteName2;
			}
		}
		this._tween.Clear();
		this._tween.RegisterTweenAnimations(base.gameObject, 3, false, true);
		this._tween.PlayFoward(true);
	}
}
