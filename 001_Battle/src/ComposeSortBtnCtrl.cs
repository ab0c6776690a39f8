/*
 * Drives the sort-and-filter panel for the unit list, reading and writing the sort key, sort order
 * and filter flags held by the UnitComposeManager singleton. Start syncs the toggles and the arrow
 * to the manager, shows a fade overlay and plays the registered tweens forward. Update then walks
 * m_nSelect through 0 (opening), 1 (interactive), 2 (closing) and 3 (raise _callendEvent and
 * destroy the panel). The sort key and order picked with the BtnType and order buttons are kept
 * locally and written back only by OnClickExecute, while filter clicks change the manager at once.
 * Cancel and OnClickExecute both start closing through DisAppear, and act only in state 1.
 */
using UnityEngine;

public class ComposeSortBtnCtrl : MonoBehaviour
{
	public delegate void CallEndDlgHandler();

	public delegate void CallEndEventHandler();

	public enum SORT_SCENE_TYPE
	{
		FRIEND,
		SUPPORT,
		COMPOSE
	}

	private const float TIME_OUT_SEC = 0.15f;

	/// <summary>
	/// Countdown in seconds, set to 1 when the panel opens or starts closing and reduced each frame
	/// to no less than 0; IsAnimeFlag reports true while it is above 0.
	/// </summary>
	protected float _startTime;

	/// <summary>
	/// In FRIEND and SUPPORT scenes, choosing a sort key also resets the order; in COMPOSE, the
	/// default, the chosen order is kept.
	/// </summary>
	public SORT_SCENE_TYPE _sortSceneType = SORT_SCENE_TYPE.COMPOSE;

	private UnityEngine.Transform m_trSortAsc;

	private UnityEngine.Transform m_trSortDesc;

	private Common.TweenController m_TweenCtrl;

	private UIWidget m_UIWidget;

	/// <summary>
	/// Panel state read by Update: 0 opening, 1 open and accepting Execute or Cancel, 2 closing, 3
	/// finished. The steps from 0 to 1 and from 2 to 3 wait for the tween controller to stop.
	/// </summary>
	private int m_nSelect;

	[SerializeField]
	private float m_nWaitTime;

	[SerializeField]
	private float m_fStarAlpha;

	/// <summary>
	/// Pending sort key and order, copied from the manager in Start and written back only by
	/// OnClickExecute, so Cancel leaves the manager's sort unchanged.
	/// </summary>
	private ComposeMgr.UnitComposeManager.CURRENT_SORT m_currentSort;

	private ComposeMgr.UnitComposeManager.CURRENT_SORTORDER m_currentSortOrder;

	/// <summary>
	/// Raised by OnClickExecute right after the new sort is committed, while the panel is still
	/// closing.
	/// </summary>
	public event CallEndDlgHandler _callendDlg;

	/// <summary>
	/// Raised from Update once the closing tween has stopped, just before the panel destroys
	/// itself.
	/// </summary>
	public event CallEndEventHandler _callendEvent;

	public bool IsAnimeFlag
	{
		get
		{
			return (_startTime > 0f) ? true : false;
		}
		// The setter ignores its value; the flag follows _startTime alone.
		set
		{
		}
	}

	private void Start()
	{
		AttractInput.AttractUserInput.Singleton.SettingRodinFont(base.gameObject);
		// Both arrow children must exist under Btn_AscAndDesc; Find returns null otherwise and the
		// SetActive calls below throw.
		UnityEngine.Transform transform = base.transform.Find("Btn_AscAndDesc");
		m_trSortAsc = transform.Find("AscAndDesc01");
		m_trSortDesc = transform.Find("AscAndDesc02");
		m_currentSort = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortType;
		m_currentSortOrder = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder;
		if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder == ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.NORMAL)
		{
			m_trSortAsc.gameObject.SetActive(true);
			m_trSortDesc.gameObject.SetActive(false);
		}
		else
		{
			m_trSortAsc.gameObject.SetActive(false);
			m_trSortDesc.gameObject.SetActive(true);
		}
		// The controller must exist before the tweens are registered and played, and Update relies
		// on it from the first frame.
		m_TweenCtrl = base.gameObject.AddComponent<Common.TweenController>();
		CheckFilterStateBtn();
		CheckSortBtn();
		// Shows a fade overlay tagged FADE_SCREEN behind the panel; DisAppear removes it by the
		// same tag.
		AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/Unit_IconSelector/SortPanel", 1, 0.7f, "FADE_SCREEN");
		_startTime = 1f;
		m_UIWidget = GetComponent<UIWidget>();
		// The panel starts fully transparent, and the registered TweenAlpha brings it in.
		m_UIWidget.alpha = 0f;
		m_nSelect = 0;
		m_nWaitTime = 0f;
		m_TweenCtrl.Register(GetComponent<TweenPosition>());
		m_TweenCtrl.Register(GetComponent<TweenAlpha>());
		m_TweenCtrl.PlayFoward(false);
		// Removes the Animator, AnimatedAlpha and UIAnimationControl components, so only the
		// registered tweens move and fade the panel.
		UnityEngine.Object.Destroy(base.GetComponent<Animator>());
		UnityEngine.Object.Destroy(base.GetComponent<AnimatedAlpha>());
		UnityEngine.Object.Destroy(base.GetComponent<UIAnimationControl>());
		// Only logs whether the tenth sort button is active; Find must succeed or the activeSelf
		// read throws.
		UnityEngine.Transform transform2 = base.transform.Find("Btn_Sort_Set/Btn_Sort10");
		if (transform2.gameObject.activeSelf)
		{
			Debug.Log("SORTCTRL BTN_SORT10 ACTIVE");
		}
		else
		{
			Debug.Log("SORTCTRL BTN_SORT10 NON ACTIVE");
		}
	}

	private void Update()
	{
		_startTime -= UnityEngine.Time.deltaTime;
		if (_startTime < 0f)
		{
			_startTime = 0f;
		}
		// Case 1 has no work here: the panel waits in it until OnClickExecute or Cancel moves it
		// to 2.
		switch (m_nSelect)
		{
		case 0:
		case 2:
			if (m_TweenCtrl.IsStopAnimation())
			{
				m_nSelect++;
			}
			break;
		// Destroy takes effect at the end of the frame, after _callendEvent has run.
		case 3:
			if (this._callendEvent != null)
			{
				this._callendEvent();
			}
			UnityEngine.Object.Destroy(base.gameObject);
			break;
		}
	}

	private void CheckSortBtn()
	{
		// Button names in CURRENT_SORT order: the key cast to int picks the entry, so key 0
		// selects Btn_Sort01 and key 9 selects Btn_Sort10; a value outside 0 to 11 throws.
		string[] array = new string[12]
		{
			"Btn_Sort01", "Btn_Sort02", "Btn_Sort03", "Btn_Sort04", "Btn_Sort05", "Btn_Sort06", "Btn_Sort07", "Btn_Sort08", "Btn_Sort09", "Btn_Sort10",
			"Btn_Sort11", "Btn_Sort12"
		};
		string text = "Btn_Sort_Set/";
		int currentSort = (int)TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortType;
		UnityEngine.Transform transform = base.transform.Find(text + array[currentSort]);
		// Switching this toggle on marks the button for the manager's current key.
		transform.GetComponent<UIToggle>().value = true;
	}

	private void DisAppear()
	{
		// The state check makes repeated Execute or Cancel clicks during opening or closing do
		// nothing.
		if (m_nSelect == 1)
		{
			_startTime = 1f;
			m_nSelect = 2;
			// Plays the opening tweens backwards; Update moves to state 3 once they stop.
			m_TweenCtrl.PlayReverse(false);
			AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
			// Turns button input back on through AttractUserInput as the panel closes.
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(true);
		}
	}

	public void OnClickExecute()
	{
		if (m_nSelect == 1)
		{
			// DisAppear runs first, then the pending sort is committed before _callendDlg fires,
			// so the handler reads the new key and order from the manager.
			DisAppear();
			TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortType = m_currentSort;
			TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder = m_currentSortOrder;
			if (this._callendDlg != null)
			{
				this._callendDlg();
			}
		}
	}

	public void Cancel()
	{
		if (m_nSelect == 1)
		{
			DisAppear();
		}
	}

	/// <summary>
	/// Sets each of the six filter toggles to whether the manager has that filter on.
	/// </summary>
	private void CheckFilterStateBtn()
	{
		UnityEngine.Transform transform = base.transform.Find("Btn_Arms_Set/Btn_Arms_000");
		transform.GetComponent<UIToggle>().value = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING);
		UnityEngine.Transform transform2 = base.transform.Find("Btn_Arms_Set/Btn_Arms_001");
		transform2.GetComponent<UIToggle>().value = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.ASSULT);
		UnityEngine.Transform transform3 = base.transform.Find("Btn_Arms_Set/Btn_Arms_002");
		transform3.GetComponent<UIToggle>().value = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.HEAVY);
		UnityEngine.Transform transform4 = base.transform.Find("Btn_Arms_Set/Btn_Arms_003");
		transform4.GetComponent<UIToggle>().value = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.SUPPORT);
		UnityEngine.Transform transform5 = base.transform.Find("Btn_Arms_Set/Btn_Arms_004");
		transform5.GetComponent<UIToggle>().value = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.MEDIC);
		UnityEngine.Transform transform6 = base.transform.Find("Btn_Arms_Set/Btn_Arms_005");
		transform6.GetComponent<UIToggle>().value = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.UNATTRIBUTED);
	}

	public void OnClickFilterNothing()
	{
		// Flips the NOTHING filter; turning it on clears the other five filters in the manager.
		bool flag = !TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING, flag);
		if (flag)
		{
			TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.ASSULT, false);
			TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.HEAVY, false);
			TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.SUPPORT, false);
			TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.MEDIC, false);
			TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.UNATTRIBUTED, false);
		}
		// The five type toggles are set to the new NOTHING state; the NOTHING toggle itself is not
		// set here.
		UnityEngine.Transform transform = base.transform.Find("Btn_Arms_Set/Btn_Arms_001");
		transform.GetComponent<UIToggle>().value = flag;
		UnityEngine.Transform transform2 = base.transform.Find("Btn_Arms_Set/Btn_Arms_002");
		transform2.GetComponent<UIToggle>().value = flag;
		UnityEngine.Transform transform3 = base.transform.Find("Btn_Arms_Set/Btn_Arms_003");
		transform3.GetComponent<UIToggle>().value = flag;
		UnityEngine.Transform transform4 = base.transform.Find("Btn_Arms_Set/Btn_Arms_004");
		transform4.GetComponent<UIToggle>().value = flag;
		UnityEngine.Transform transform5 = base.transform.Find("Btn_Arms_Set/Btn_Arms_005");
		transform5.GetComponent<UIToggle>().value = flag;
	}

	/// <summary>
	/// Flips this filter, always clears NOTHING, then refreshes all six toggles from the manager;
	/// the Heavy, Support, Medic and UnAttribute handlers follow the same steps.
	/// </summary>
	public void OnClickFilterAssult()
	{
		bool flag = !TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.ASSULT);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.ASSULT, flag);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING, false);
		CheckFilterStateBtn();
	}

	public void OnClickFilterHeavy()
	{
		bool flag = !TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.HEAVY);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.HEAVY, flag);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING, false);
		CheckFilterStateBtn();
	}

	public void OnClickFilterSupport()
	{
		bool flag = !TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.SUPPORT);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.SUPPORT, flag);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING, false);
		CheckFilterStateBtn();
	}

	public void OnClickFilterMedic()
	{
		bool flag = !TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.MEDIC);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.MEDIC, flag);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING, false);
		CheckFilterStateBtn();
	}

	public void OnClickFilterUnAttribute()
	{
		bool flag = !TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.IsCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.UNATTRIBUTED);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.UNATTRIBUTED, flag);
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter(ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING, false);
		CheckFilterStateBtn();
	}

	/// <summary>
	/// In FRIEND and SUPPORT scenes, UNITTYPE and WEAPON reset the order to NORMAL with the
	/// ascending arrow, and the other keys from BtnType2 to BtnType10 reset it to REVERSE with the
	/// descending arrow.
	/// </summary>
	public void BtnType1()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.UNITTYPE;
		if (_sortSceneType == SORT_SCENE_TYPE.FRIEND || _sortSceneType == SORT_SCENE_TYPE.SUPPORT)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.NORMAL;
			SetSortOrder(true);
		}
	}

	public void BtnType2()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.HP;
		if (_sortSceneType == SORT_SCENE_TYPE.FRIEND || _sortSceneType == SORT_SCENE_TYPE.SUPPORT)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
			SetSortOrder(false);
		}
	}

	public void BtnType3()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.ATK;
		if (_sortSceneType == SORT_SCENE_TYPE.FRIEND || _sortSceneType == SORT_SCENE_TYPE.SUPPORT)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
			SetSortOrder(false);
		}
	}

	public void BtnType4()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.WEAPON;
		if (_sortSceneType == SORT_SCENE_TYPE.FRIEND || _sortSceneType == SORT_SCENE_TYPE.SUPPORT)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.NORMAL;
			SetSortOrder(true);
		}
	}

	public void BtnType5()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.MOVE;
		if (_sortSceneType == SORT_SCENE_TYPE.FRIEND || _sortSceneType == SORT_SCENE_TYPE.SUPPORT)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
			SetSortOrder(false);
		}
	}

	public void BtnType6()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.CHA;
		if (_sortSceneType == SORT_SCENE_TYPE.FRIEND || _sortSceneType == SORT_SCENE_TYPE.SUPPORT)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
			SetSortOrder(false);
		}
	}

	public void BtnType7()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.LV;
		if (_sortSceneType == SORT_SCENE_TYPE.SUPPORT || _sortSceneType == SORT_SCENE_TYPE.FRIEND)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
			SetSortOrder(false);
		}
	}

	public void BtnType8()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.RARE;
		if (_sortSceneType == SORT_SCENE_TYPE.SUPPORT || _sortSceneType == SORT_SCENE_TYPE.FRIEND)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
			SetSortOrder(false);
		}
	}

	public void BtnType9()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.TIME;
		if (_sortSceneType == SORT_SCENE_TYPE.FRIEND || _sortSceneType == SORT_SCENE_TYPE.SUPPORT)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
			SetSortOrder(false);
		}
	}

	public void BtnType10()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.ELEMENT10;
		if (_sortSceneType == SORT_SCENE_TYPE.FRIEND || _sortSceneType == SORT_SCENE_TYPE.SUPPORT)
		{
			m_currentSortOrder = ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
			SetSortOrder(false);
		}
	}

	/// <summary>
	/// Keys 11 and 12 only change the pending key and never touch the order, in any scene.
	/// </summary>
	public void BtnType11()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.ELEMENT11;
	}

	public void BtnType12()
	{
		m_currentSort = ComposeMgr.UnitComposeManager.CURRENT_SORT.ELEMENT12;
	}

	public void OnClickSortOrder()
	{
		// A zero order becomes REVERSE and any other value becomes NORMAL, which toggles between
		// the two orders when NORMAL is the zero member.
		m_currentSortOrder = ((m_currentSortOrder != 0) ? ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.NORMAL : ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE);
		if (m_currentSortOrder == ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.NORMAL)
		{
			SetSortOrder(true);
		}
		else
		{
			SetSortOrder(false);
		}
	}

	/// <summary>
	/// Shows one arrow child and hides the other; callers set the order value themselves.
	/// </summary>
	private void SetSortOrder(bool bAsc)
	{
		if (bAsc)
		{
			m_trSortAsc.gameObject.SetActive(true);
			m_trSortDesc.gameObject.SetActive(false);
		}
		else
		{
			m_trSortAsc.gameObject.SetActive(false);
			m_trSortDesc.gameObject.SetActive(true);
		}
	}
}
