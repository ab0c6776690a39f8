/*
 * Keeps the text last typed into a UIInput and writes it back into the field once the field loses
 * selection. Initialize must run first, because Update does nothing while the input reference is
 * null.
 */
using UnityEngine;

namespace Guild
{
	public class UICommentInputCtrl : MonoBehaviour
	{
		private UIInput m_selfUIInput;
		private bool m_isExeOnChanged;
		private string m_defaultText = string.Empty;
		private string m_inputText = string.Empty;

		public void Initialize()
		{
			m_isExeOnChanged = false;

			m_selfUIInput = this.GetComponent<UIInput>();
			m_defaultText = m_selfUIInput.value;

			// UIInputの value replasement callback
			m_selfUIInput.onChange.Clear();
			// Clearing first makes CallOnExeCute the only change handler, so calling Initialize
			// again does not register it twice.
			m_selfUIInput.onChange.Add ( new EventDelegate (CallOnExeCute) );

			Debug.Log("Default Text " + m_defaultText );
		}

		/// <summary>
		/// 文字を入力した場合、Startが発火しないためコールバック
		/// </summary>
		public void CallOnExeCute()
		{
			// A value equal to the starting text is not stored, so m_inputText keeps the last
			// value that differed from it.
			if (m_defaultText != m_selfUIInput.value)
			{
				m_inputText = m_selfUIInput.value;
				Debug.Log("Change Text " + m_inputText );
			}
		}

		private void Update()
		{
			if (null == m_selfUIInput)
			{
				return;
			}

			// 入力文字更新（入力解除時)
			if( m_isExeOnChanged == true )
			{
				if (m_selfUIInput.isSelected == false && m_inputText != m_defaultText)
				{
					m_selfUIInput.value = m_inputText;
					Debug.Log("END Input " + m_inputText );
				}
			}
			// Storing this frame's selection state means the block above runs only on the first
			// frame after selection ends.
			m_isExeOnChanged = m_selfUIInput.isSelected;
		}

	} // end public class 
} // end Guild
