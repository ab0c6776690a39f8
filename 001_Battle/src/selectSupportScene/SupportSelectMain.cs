/*
 * Builds the support list when the component starts. The layout prefab goes under 2DUI, and one
 * card per sorted player is stacked in its grid. The back button and the escape input are routed
 * to OnClickBack. Picking a card writes that player into the Help slot and hands over to the
 * sortie step, while back hands over to the stage step. Both first destroy the layout and this
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using AttractInput;
using ComposeMgr;

namespace selectSupportScene
{
	/// <summary>
	/// The support select (object "SupportSelectMain"): the players of the last get_support_list,
	/// sorted by the unit menu's sort key and order (SupportSelectGrid.SortList), one card each in
	/// 2D/Prefabs/SupportSelect_Set01's grid. The chosen leader goes to the compose manager's Help slot
	/// and on to the sortie confirm; back returns to the stage list.
	/// </summary>
	public class SupportSelectMain : MonoBehaviour
	{
		const float CARD_HEIGHT = 110.0f;

		public Transform mBottomGridObject;
		private GameObject m_layout;

		void Start()
		{
			m_layout = Instantiate( Resources.Load( "2D/Prefabs/SupportSelect_Set01" ) ) as GameObject;
			m_layout.name = "SupportSelect_Set01";
			m_layout.transform.parent = GameObject.Find( "2DUI" ).transform;
			mBottomGridObject = m_layout.transform.Find( "Scroll View/Grid" );

			UnitComposeManager mgr = UnitComposeManager.Instance;
			// 1 is passed for reverse order, 0 for any other order.
			int order = mgr.currentSortOrder == UnitComposeManager.CURRENT_SORTORDER.REVERSE ? 1 : 0;
			List<REM_STRUCT_other_user> list = SupportSelectGrid.SortList( (int)mgr.currentSortType, order, UserInfo.Instance.GetRecvSupportList() );
			for( int i = 0; i < list.Count; i++ )
			{
				REM_STRUCT_other_user user = list[i];
				GameObject card = Instantiate( Resources.Load( "2D/Prefabs/Btn_Support_001" ) ) as GameObject;
				card.name = "Btn_Support_" + i;
				card.transform.parent = mBottomGridObject;
				// Cards are placed by hand, 110 units apart downward: the third card (i = 2) sits
				// at y = -220.
				card.transform.localPosition = new Vector3( 0.0f, -CARD_HEIGHT * i, 0.0f );
				UIToolCommon.SetLabelText( card.transform.Find( "Label_Name" ), user.name );
				UIToolCommon.SetLabelText( card.transform.Find( "Label_Rank" ), user.rank.ToString() );
				UIToolCommon.SetLabelText( card.transform.Find( "Label_Lv" ), user.leader.Level.ToString() );
				// user is declared inside the loop body, so each card's closure captures its own
				// player.
				UIToolCommon.SetUIButtonClickEvent( card.transform, new EventDelegate( () => OnClickSupport( user ) ) );
			}

			UIButtonMessage back = GameObject.Find( "2DUI/FrontPanel/Main_BackBtn" ).GetComponent<UIButtonMessage>();
			back.target = gameObject;
			back.functionName = "OnClickBack";
			SelectStageSceneManager.Instance._escapeInput = OnClickBack;
			// Clears IsInput, which OnClickSupport and OnClickBack check before acting.
			AttractUserInput.Singleton.IsInput = false;
		}

		void OnClickSupport( REM_STRUCT_other_user user )
		{
			if( AttractUserInput.Singleton.IsInput ) return;
			// The Help slot gets the player's character_id as its registered id and the leader's
			// unit id as its unit.
			UnitComposeManager.Instance.SetRegist( (int)UnitComposeManager.RegistPostType.Help, user.character_id );
			UnitComposeManager.Instance.SetUnit( (int)UnitComposeManager.RegistPostType.Help, user.leader.UnitId );
			// Closed before the scene manager moves on, so the layout is gone when the next step
			// starts.
			Close();
			SelectStageSceneManager.Instance.SupportToSortie();
		}

		void OnClickBack()
		{
			if( AttractUserInput.Singleton.IsInput ) return;
			Close();
			SelectStageSceneManager.Instance.SupportToStage();
		}

		void Close()
		{
			Destroy( m_layout );
			Destroy( gameObject );
		}
	}
}
