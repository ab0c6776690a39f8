using UnityEngine;
using System.Collections;

namespace Scenario
{
	/// <summary>
	/// Plays a mission's prologue or epilogue (object "StageScenario", made by SelectStageSceneManager):
	/// a ViewScenarioMode over a ScenarioMain on this object, for the mission in MissionManager. When
	/// the scene ends (or the mission has none) a prologue goes on to the battle, "GameMain".
	/// </summary>
	public class StageScenario : MonoBehaviour
	{
		public enum SCENARIO_MODE
		{
			PROLOGUE,
			EPILOGUE,
		}

		public enum CALL_MODE
		{
			STORY,
		}

		public SCENARIO_MODE _scenarioModeState = SCENARIO_MODE.PROLOGUE;
		public CALL_MODE _callMode = CALL_MODE.STORY;

		private ViewScenarioMode m_mode;
		private bool m_end = false;

		public void SettingScenarioMode( SCENARIO_MODE mode, CALL_MODE call )
		{
			_scenarioModeState = mode;
			_callMode = call;
		}

		IEnumerator Start()
		{
			ScenarioMain scenario = gameObject.AddComponent<ScenarioMain>();
			m_mode = new ViewScenarioMode();
			m_mode._missionId = MissionMgr.MissionManager.Instance._missionID;
			m_mode.SetPtr( this, scenario );
			m_mode.ScenarioInitialize();
			while( m_mode.IsLoadData() )
			{
				m_mode.LoadUpdate();
				yield return null;
			}
			if( m_mode.IsFinish() )
			{
				ScenarioViewEnd();
				yield break;
			}
			m_mode.FistCreate();
			m_mode.StartMessage();
		}

		void Update()
		{
			if( m_mode != null && !m_end )
			{
				m_mode.OnUpdate();
			}
		}

		public void ScenarioViewEnd()
		{
			if( m_end ) return;
			m_end = true;
			if( _scenarioModeState == SCENARIO_MODE.PROLOGUE )
			{
				Common.Menu.CommonMoveScene.MoveScene( "GameMain" );
			}
			else
			{
				Destroy( gameObject );
			}
		}
	}
}
