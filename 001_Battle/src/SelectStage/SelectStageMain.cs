/*
 * Builds the stage select's buttons from the stage list last stored in UserInfo and switches
 * between two views: the stage list when m_stageId is 0, and one stage's missions otherwise. Every
 * view change destroys the current buttons, rebuilds them from the prefab and lets SelectStageGrid
 * sort them. Clicks are ignored while AttractUserInput.IsInput is set. A chosen stage is written
 * to MissionManager, so a scene returning with _isReturn opens on its missions again.
 */
using UnityEngine;
using System.Collections.Generic;
using AttractInput;

namespace SelectStage
{
	/// <summary>
	/// The stage list of the stage select (object "SelectStageMain"): the released stages of the last
	/// get_stage_list, then the released missions of the stage chosen, as buttons in
	/// 2DUI/StageSelectViewContainer/StageScroll View/Grid laid out by SelectStageGrid. A mission goes
	/// to MissionManager and on to the support select; back returns to the stages, then to the mode select.
	/// </summary>
	public class SelectStageMain : MonoBehaviour
	{
		public class SelectStageBtnData
		{
			public Transform _transform;
			public int _id;
		}

		public bool _isReturn = false;
		public Transform mScrollGrid;

		private List<SelectStageBtnData> m_btnList = new List<SelectStageBtnData>();
		private int m_stageId = 0;

		void Start()
		{
			mScrollGrid = GameObject.Find( "2DUI/StageSelectViewContainer/StageScroll View/Grid" ).transform;
			UIButtonMessage back = GameObject.Find( "2DUI/FrontPanel/Main_BackBtn" ).GetComponent<UIButtonMessage>();
			back.target = gameObject;
			back.functionName = "OnClickBack";
			SelectStageSceneManager.Instance._escapeInput = OnClickBack;

			int stageId = MissionMgr.MissionManager.Instance._selectStageID;
			// The stored stage is shown only if it is still in the received list; otherwise the
			// stage list is shown.
			if( _isReturn && FindStage( stageId ) != null )
			{
				ShowMissions( stageId );
			}
			else
			{
				ShowStages();
			}
			AttractUserInput.Singleton.IsInput = false;
		}

		REM_STRUCT_stage_data FindStage( int stageId )
		{
			return UserInfo.Instance.GetRecvStageList().Find( s => s.stage_id == stageId );
		}

		// Released (state 1) stages that have not ended.
		void ShowStages()
		{
			ClearButtons();
			m_stageId = 0;
			int now = Common.UnixTime.FromDateTime( System.DateTime.Now );
			foreach( REM_STRUCT_stage_data stage in UserInfo.Instance.GetRecvStageList() )
			{
				// An end_date of 0 means no end. Otherwise a stage whose end_date equals or
				// precedes now is hidden, so with now at 1000 an end_date of 1000 is already gone.
				if( stage.state != 1 || ( stage.end_date != 0 && stage.end_date <= now ) )
				{
					continue;
				}
				// The id is copied into a per-iteration local so that each button's click lambda
				// keeps its own id.
				int id = stage.stage_id;
				Transform btn = AddButton( id, g_db.StageParam.get_stageName( id ), string.Empty, () => OnClickStage( id ) );
				btn.gameObject.AddComponent<SelectStageParam>().mStageID = id;
			}
			mScrollGrid.GetComponent<SelectStageGrid>().SortStageBtn( m_btnList );
		}

		// Released missions of the stage, with their AP cost.
		void ShowMissions( int stageId )
		{
			ClearButtons();
			m_stageId = stageId;
			foreach( REM_STRUCT_mission_data mission in FindStage( stageId ).mission_data )
			{
				if( mission.state != 1 )
				{
					continue;
				}
				int id = mission.mission_id;
				Transform btn = AddButton( id, g_db.MissionBattleParam.get_missionName( id ), g_db.MissionBattleParam.get_APValue( id ).ToString(), () => OnClickMission( id ) );
				btn.gameObject.AddComponent<SelectMissionParam>().mMissionID = id;
			}
			mScrollGrid.GetComponent<SelectStageGrid>().SortStageBtn( m_btnList );
		}

		Transform AddButton( int id, string name, string ap, EventDelegate.Callback click )
		{
			GameObject obj = Instantiate( Resources.Load( "2D/Prefabs/Btn_Stage_001" ) ) as GameObject;
			obj.name = "Btn_Stage_" + id;
			obj.transform.parent = mScrollGrid;
			// The prefab's first child carries the labels and the click. The root is what gets
			// parented, listed and later destroyed.
			Transform btn = obj.transform.GetChild( 0 );
			UIToolCommon.SetLabelText( btn.Find( "Label_Name" ), name );
			UIToolCommon.SetLabelText( btn.Find( "Label_AP" ), ap );
			UIToolCommon.SetUIButtonClickEvent( btn, new EventDelegate( click ) );
			m_btnList.Add( new SelectStageBtnData { _transform = obj.transform, _id = id } );
			return obj.transform;
		}

		void ClearButtons()
		{
			foreach( SelectStageBtnData data in m_btnList )
			{
				Destroy( data._transform.gameObject );
			}
			m_btnList.Clear();
		}

		void OnClickStage( int stageId )
		{
			if( AttractUserInput.Singleton.IsInput ) return;
			MissionMgr.MissionManager.Instance._selectStageID = stageId;
			ShowMissions( stageId );
		}

		void OnClickMission( int missionId )
		{
			if( AttractUserInput.Singleton.IsInput ) return;
			// The mission id is stored before the scene manager moves on, so the next screen can
			// read it.
			MissionMgr.MissionManager.Instance._missionID = missionId;
			Close();
			SelectStageSceneManager.Instance.MissionToSupport();
		}

		void OnClickBack()
		{
			if( AttractUserInput.Singleton.IsInput ) return;
			// From the mission view, back rebuilds the stages; only from the stage view does it
			// leave for the mode select.
			if( m_stageId != 0 )
			{
				ShowStages();
				return;
			}
			Close();
			SelectStageSceneManager.Instance.StageToModeSelect();
		}

		void Close()
		{
			ClearButtons();
			Destroy( gameObject );
		}
	}
}
