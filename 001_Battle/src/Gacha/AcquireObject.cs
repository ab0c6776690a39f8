/*
 * Shows one acquired-unit tag in the gacha result effect. CreateObject instantiates a tag prefab
 * under a parent, attaches this component with its AcquireTagManager, and Initialize finds the
 * rarity and effect icons by child name. Setup loads a unit and resets the animation, and a start
 * method chooses a status that Update advances. When the move-in animation ends, control returns
 * to the manager, which starts either the circle move or the icon display. While circling, each
 * frame takes its time position from the manager.
 */
using UnityEngine;
using MasterDataTable;

namespace Gacha
{
internal class AcquireObject : MonoBehaviour
{
	//! @brief 状態.
	[SerializeField]
	private enum Status
	{
		NONE = 0,		//!< 未定義
		MOVE_IN,		//!< 登場演出中.
		MOVE_SIRCLE,	//!< 円周移動アニメーション中.
		CHANGE_ICON,	//!< 獲得タグアニメーション中.
	}

	Dogtag m_Dogtag;
	EffectIcon m_EffectIcon;
	[SerializeField]
	private int m_GetIndex = -1;
	[SerializeField]
	private GachaEffectDef.UNIT_DATA m_unit = GachaEffectDef.UNIT_DATA.INIT_INVALID_VALUE;
	[SerializeField]
	private Status m_Status;
	LayoutEffect.GachaTagObject m_GachaTagObject;
	Animator m_animator;
	/// <summary>
	/// Chooses the branch taken once move-in ends: circle move when true, icon display when false.
	/// </summary>
	private bool m_bFirstGet;
	/// <summary>
	/// True when Setup received a nonzero unit id; read through IsInvalid.
	/// </summary>
	bool m_bValid = false;

	AcquireTagManager m_AcquireTagManager;

	public static AcquireObject CreateObject(AcquireTagManager ac, GameObject tagPrefab, GameObject direcotryPrefab, GameObject parent)
	{
		var AcuireObject = Instantiate(tagPrefab) as GameObject;
		AcuireObject.transform.parent = parent.transform;
		AcuireObject.transform.localPosition = Vector3.zero;
		AcuireObject.transform.localScale = Vector3.one;
		AcquireObject acquireObject = AcuireObject.AddComponent<AcquireObject>();
		acquireObject.m_AcquireTagManager = ac;
		acquireObject.Initialize(AcuireObject, direcotryPrefab);

		return acquireObject;
	}
	public int GetUnitId
	{
		get
		{
			return m_unit.unitId;
		}
	}
	public bool IsValid
	{
		get
		{
			// Depends on the unit's addDirectory, not on its id, so it can differ from m_bValid.
			return m_unit.addDirectory != 0;
		}
	}

	public bool IsInvalid
	{
		get
		{
			// Returns m_bValid, so this is true when the unit id is nonzero.
			return m_bValid;
		}
	}

	public float GetDelayTime
	{
		get
		{
			// Without a GachaTagObject on this object the delay is 0 rather than an exception.
			if (m_GachaTagObject == null){ return 0; }
			return m_GachaTagObject.GetCyclePeriod;
		}
	}

	private void Initialize(GameObject dogtag,GameObject objDirectory)
	{
		// Children are found by name, so the tag prefab must contain these objects.
		m_Dogtag = Dogtag.CreateComopnent(AttractInput.AttractUserInput.Singleton.SearchObject(dogtag,"Icon_UnitRarity_001"));
		var boxIcon = AttractInput.AttractUserInput.Singleton.SearchObject(dogtag, "Conta_Unit_Icon_Set");
		m_EffectIcon = EffectIcon.CreateObject(objDirectory,boxIcon);
		m_animator = dogtag.GetComponent<Animator>();
		m_animator.Play("ef_Icon_Change_Face_Tag");
		m_GachaTagObject = GetComponent<LayoutEffect.GachaTagObject>();
	}

	void Update()
	{
		switch( m_Status )
		{
		case Status.MOVE_IN:
			{
			if (m_GachaTagObject.IsFinished())
			{
				// A disabled animator is what IsFinishedChangeAnimation reports as finished.
				m_animator.enabled = false;
				if (m_bFirstGet)
				{
					m_GachaTagObject.m_Visible = true;
					m_AcquireTagManager.StartMoveSircle();
					 m_Status = Status.MOVE_SIRCLE;
				}
				else
				{
					m_AcquireTagManager.StartShowIcon();
					 m_Status = Status.CHANGE_ICON;
				}
			}
			}
			break;
		case Status.MOVE_SIRCLE:
			// The manager computes this tag's phase from its index, and one period is added or
			// removed to bring it into range; with period 4, a count of 5 becomes 1 and -1 becomes
			// 3.
			m_GachaTagObject.m_TimeCount = m_AcquireTagManager.CalculateTimeCount(m_GetIndex);
			if (m_GachaTagObject.m_TimeCount >= m_GachaTagObject.GetCyclePeriod)
			{
				m_GachaTagObject.m_TimeCount = m_GachaTagObject.m_TimeCount - m_GachaTagObject.GetCyclePeriod;
			}
			if (m_GachaTagObject.m_TimeCount < 0)
			{
				m_GachaTagObject.m_TimeCount = m_GachaTagObject.m_TimeCount + m_GachaTagObject.GetCyclePeriod;
			}
			break;
		}
	}


	public void Setup(GachaEffectDef.UNIT_DATA unit, int idx)
	{
		m_unit = unit;
		m_bValid = GetUnitId != 0;
		m_GachaTagObject.Reset();
		this.gameObject.SetActive(true);
		m_animator.enabled = true;
		m_animator.Play("ef_Icon_Change_Face_Tag");
		m_Status = Status.NONE;
		// Index, icons and visibility are set only for a nonzero unit id; otherwise the object
		// stays active with its previous icons.
		if (IsInvalid)
		{
			m_GetIndex = idx;
			m_Dogtag.Setup(GetUnitId);
			m_EffectIcon.Setup(GetUnitId);
			SetVisibility(true,true);
		}
	}

	public void StartMoveInAnimation(bool bFirstGet)
	{
		m_animator.enabled = true;
		m_animator.Play("ef_Icon_MoveIn_Sircle");
		m_bFirstGet = bFirstGet;
		m_Status = Status.MOVE_IN;
	}

	public void StartAnimation()
	{
		m_animator.enabled = true;
		m_animator.Play("Ef_Icon_Change_Face");
		m_Status = Status.CHANGE_ICON;
	}

	public bool IsFinishedChangeAnimation()
	{
		return !m_animator.enabled;
	}

	public void StartMoveSircleAnimation()
	{
		m_Status = Status.MOVE_SIRCLE;
	}

	public void SetVisibility(bool bValid, bool bBrink)
	{
		m_Dogtag.SetVisibility(bValid);
		m_EffectIcon.SetVisibility(bBrink);
	}

	public void SetVisibility(bool bValid)
	{
		this.gameObject.SetActive(bValid);
	}

}
}
