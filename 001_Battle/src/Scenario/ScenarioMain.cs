using UnityEngine;

namespace Scenario
{
	/// <summary>
	/// A plain scenario player: the scene at a label is the chain of g_db.ScenaripParam rows starting
	/// there (value: the speaking CharacterProfile, 0 none; stringVal: the line; paramLbl: the next
	/// row, 0 the end), shown one line per tap in 2D/Prefabs/Win_Scenario_001. At the end the mode
	/// fades out.
	/// </summary>
	public class ScenarioMain : MonoBehaviour
	{
		private int m_label;
		private int m_row;
		private ScenarioModeBase m_mode;
		private GameObject m_window;

		public void StartLabel( int label, ScenarioModeBase mode )
		{
			m_label = label;
			m_mode = mode;
		}

		public void LoadAndCreateObject()
		{
			m_window = Instantiate( Resources.Load( "2D/Prefabs/Win_Scenario_001" ) ) as GameObject;
			m_window.name = "Win_Scenario_001";
			m_window.transform.parent = GameObject.Find( "2DUI/dlgPanel" ).transform;
			UIToolCommon.SetUIButtonClickEvent( m_window.transform, new EventDelegate( OnClickNext ) );
		}

		public void ScenarioMainInitialize()
		{
			m_row = m_label;
		}

		public void StartScenario()
		{
			ShowRow();
		}

		void ShowRow()
		{
			int speaker = g_db.ScenaripParam.get_value( m_row );
			UIToolCommon.SetLabelText( m_window.transform.Find( "Label_Name" ), speaker != 0 ? g_db.CharacterProfile.get_charName( speaker ) : string.Empty );
			UIToolCommon.SetLabelText( m_window.transform.Find( "Label_Message" ), g_db.ScenaripParam.get_stringVal( m_row ) );
		}

		void OnClickNext()
		{
			int next = g_db.ScenaripParam.get_paramLbl( m_row );
			if( next != 0 )
			{
				m_row = next;
				ShowRow();
				return;
			}
			Destroy( m_window );
			m_mode.CallFadeOut();
		}
	}
}
