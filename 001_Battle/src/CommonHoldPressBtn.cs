/*
 * Turns press and release calls into start, repeat and end callbacks. While the button is held,
 * the hold action fires every m_HoldTime seconds of real time.
 */
using UnityEngine;

/// <summary>
/// 長押し検知できるボタン。
/// </summary>
public class CommonHoldPressBtn : MonoBehaviour {

	[SerializeField]
	float		m_HoldTime	= 0.2f;

	float		m_TimeCount;
	System.Action	m_PressStartAction;
	System.Action	m_PressHoldAction;
	System.Action	m_PressEndAction;
	bool		m_PressHold = false;

	public bool		PressHold
	{
		get {
			return m_PressHold;
		}
		private set {
			m_PressHold	= value;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( PressHold ){
			// With m_HoldTime 0.2, a press at t = 10 fires the start action. The first hold action
			// fires on the first frame after 10.2, and the next ones 0.2 s after each firing
			// frame.
			if( m_TimeCount < Time.realtimeSinceStartup ){
				m_TimeCount	= Time.realtimeSinceStartup + m_HoldTime;

				if( m_PressHoldAction != null ){
					m_PressHoldAction();
				}
			}
		}
	}


	/// <summary>
	/// 押しかた関係なくイベント。
	/// </summary>
	void OnPress( bool pressed )
	{
		PressHold	= pressed;
		m_TimeCount	= Time.realtimeSinceStartup + m_HoldTime;

		// 押し始めてたら。
		if( PressHold ){
			if( m_PressStartAction != null ){
				m_PressStartAction();
			}
		}
		else {
			// 押しが解除されたら。
			if( m_PressEndAction != null ){
				m_PressEndAction();
			}
		}
	}

	public void SetActionPressStart( System.Action action )
	{
		// Each setter replaces the single stored action, and passing null disables that callback.
		m_PressStartAction	= action;
	}

	public void SetActionPressHold( System.Action action )
	{
		m_PressHoldAction	= action;
	}

	public void SetActionPressEnd( System.Action action )
	{
		m_PressEndAction	= action;
	}
}
