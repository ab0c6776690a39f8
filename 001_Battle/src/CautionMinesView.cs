/*
 * Shows the caution dialog under 2DUI/dlgPanel and runs its tweens to the end. Start reuses a
 * Font_CAUTION child or creates one, then plays tween group 0. In the editor the dialog is created
 * directly; otherwise a load queue's callback fills _cautionObject. Update moves from group 0 to
 * group 1, waits one second, then plays group 2. When group 2 finishes it hides the dialog, sets
 * the flag that IsFinished reports and removes this component. Until Start gets that far, _state
 * stays -1 and Update does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIMgr;
using UnityEngine;

public class CautionMinesView : Battle.BattleBehaviour
{
	private GameObject _cautionObject;

	private List<UITweener> _tweenList = new List<UITweener>();

	private float _wait;

	[SerializeField]
	private int _state = -1;

	private bool _isEnd;

	private struct GROUP_INDEX
	{
		public const int NONE = -1;

		public const int STARTUP = 0;

		public const int WAIT = 1;

		public const int DELETE = 2;
	}

	private System.Collections.IEnumerator Start()
	{
		GameObject dlgPanel = GameObject.Find("2DUI/dlgPanel");
		Transform cache = dlgPanel.transform.Find("Font_CAUTION");

		if (cache == null)
		{
			if (UIMgr.BattleUIManager.Instance.IsEditorDebug())
			{
				this._cautionObject = UIMgr.BattleUIManager.Instance.EditorCreateTableObject(255);
				this._cautionObject.name = this._cautionObject.name.Replace("(Clone)", string.Empty);
				// Assigning parent keeps the world position, so the prefab's local position is
				// restored after reparenting.
				Vector3 localpos = this._cautionObject.transform.localPosition;
				this._cautionObject.transform.parent = dlgPanel.transform;
				this._cautionObject.transform.localPosition = localpos;
				this._cautionObject.transform.localScale = Vector3.one;
			}
			else
			{
				UIMgr.BattleUIManager.Instance.GetUIBundle().
					AddLoadQue(255, 
					new UIGameBundle.AssetBundleUIwrapper.BundleQue.CallBackMessage(this.LodedCreateCautionDlg), 
					true, 
					1);
			}

			// Yields once a frame until the editor path or LodedCreateCautionDlg has set the
			// object.
			while (true)
			{
				if (this._cautionObject != null)
				{
					break;
				}
				yield return null;
			}
		}
		else
		{
			this._cautionObject = cache.gameObject;
			this._cautionObject.SetActive(true);
		}
		
		this._cautionObject.transform.localPosition = Vector3.zero;
		this._cautionObject.transform.localRotation = Quaternion.identity;
		this._cautionObject.transform.localScale = Vector3.one;

		this._isEnd = false;
		this.PlayTweeners(0, true);
		brivovio.TBaudio.Play(170);
		this.initialized = true;
	}

	public void LodedCreateCautionDlg()
	{
		this._cautionObject = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(255);
	}

	private void Update()
	{
		switch (this._state)
		{
			case 0:
				if (this.IsFinishedTweeners())
				{
					this.PlayTweeners(1, true);
					this._wait = 0f;
				}
				break;
			case 1:
				this._wait += Time.deltaTime;
				// Group 2 starts only once, because PlayTweeners moves _state to 2. It continues
				// from the current tween state instead of resetting.
				if (this._wait >= 1f)
				{
					this.PlayTweeners(2, false);
				}
				break;
			case 2:
				if (this.IsFinishedTweeners())
				{
					this._isEnd = true;
					this._cautionObject.SetActive(false);
					// Only this component is destroyed. The dialog object is hidden and stays
					// under dlgPanel.
					UnityEngine.Object.Destroy(this);
				}
				break;
		}
	}

	public bool IsFinished()
	{
		return this._isEnd;
	}

	private void PlayTweeners(int state, bool fromTop = true)
	{
		this._state = state;
		this.SearchTweeners(state);
		foreach (UITweener uitweener in this._tweenList)
		{
			uitweener.delay = 0f;
			if (fromTop)
			{
				uitweener.ResetToBeginning();
			}
			uitweener.PlayForward();
		}
	}

	private bool IsFinishedTweeners()
	{
		foreach (UITweener uitweener in this._tweenList)
		{
			// Only enabled tweeners of style Once count as running. Looping tweeners never hold up
			// a state, and an empty list counts as finished.
			if (uitweener.enabled && uitweener.style == UITweener.Style.Once)
			{
				return false;
			}
		}
		return true;
	}

	private void SearchTweeners(int groupID)
	{
		// Cleared first so the list holds only the group being played. The search then walks the
		// whole hierarchy depth first.
		this._tweenList.Clear();
		this.SearchTweeners(this._cautionObject, groupID);
	}

	private void SearchTweeners(GameObject go, int groupID)
	{
		if (go == null)
		{
			return;
		}
		UITweener[] components = go.GetComponents<UITweener>();
		foreach (UITweener uitweener in components)
		{
			if (uitweener != null)
			{
				if (uitweener.tweenGroup == groupID)
				{
					this._tweenList.Add(uitweener);
				}
			}
		}
		Transform transform = go.transform;
		int childCount = transform.childCount;
		for (int j = 0; j < childCount; j++)
		{
			Transform child = transform.GetChild(j);
			if (child != null)
			{
				this.SearchTweeners(child.gameObject, groupID);
			}
		}
	}
}
