/*
 * Shows the sortie confirm layout and runs the sortie as a coroutine that waits on dialogs and
 * NetworkManager in turn. AttractUserInput.IsInput is set on the sortie click and cleared on every
 * exit, so back and sortie are ignored while it runs. Each step stops the coroutine on a refusal
 * or error and leaves the screen open. Only a full success closes the screen and moves the scene
 * on.
 */
using UnityEngine;
using System.Collections;
using AttractInput;
using ComposeMgr;

namespace Sortie
{
	/// <summary>
	/// The sortie confirm (object "sortieConfirmMain"): the mission (MissionInfoDialogCtrl) and the
	/// support player. Sortie asks for AP recovery first when the AP is below the mission's cost
	/// (dialog 24; the shop's price, ShopParam 7), then starts the single battle: start_single (or the
	/// retry data's resume with its result id and continue key), the battle's units and mission into
	/// InitBattleDataInfo, and on to the prologue and "GameMain". Back returns to the support select.
	/// </summary>
	public class SortieConfirmMain : MonoBehaviour
	{
		const int MSG_RECOVER_AP = 24;
		const int SHOP_RECOVER_AP_PRICE = 7;

		private GameObject m_layout;

		void Start()
		{
			m_layout = Instantiate( Resources.Load( "2D/Prefabs/SortieConfirm_Set01" ) ) as GameObject;
			m_layout.name = "SortieConfirm_Set01";
			m_layout.transform.parent = GameObject.Find( "2DUI" ).transform;
			MissionInfoDialogCtrl info = m_layout.AddComponent<MissionInfoDialogCtrl>();
			info.Setup( MissionMgr.MissionManager.Instance._missionID );
			SelectStageSceneManager.Instance.missionInfoDialog = info;
			REM_STRUCT_other_user support = UserInfo.Instance.GetSupportData( UnitComposeManager.Instance.GetRegist( (int)UnitComposeManager.RegistPostType.Help ) );
			// A Help slot with no support data shows an empty name.
			UIToolCommon.SetLabelText( m_layout.transform.Find( "Label_Support" ), support != null ? support.name : string.Empty );
			UIToolCommon.SetUIButtonClickEvent( m_layout.transform.Find( "Btn_Sortie" ), new EventDelegate( OnClickSortie ) );

			UIButtonMessage back = GameObject.Find( "2DUI/FrontPanel/Main_BackBtn" ).GetComponent<UIButtonMessage>();
			back.target = gameObject;
			back.functionName = "OnClickBack";
			SelectStageSceneManager.Instance._escapeInput = OnClickBack;
			AttractUserInput.Singleton.IsInput = false;
		}

		void OnClickBack()
		{
			if( AttractUserInput.Singleton.IsInput ) return;
			Close();
			SelectStageSceneManager.Instance.SortieToSupport();
		}

		void OnClickSortie()
		{
			if( AttractUserInput.Singleton.IsInput ) return;
			AttractUserInput.Singleton.IsInput = true;
			StartCoroutine( Sortie() );
		}

		IEnumerator Sortie()
		{
			SelectStageSceneManager scene = SelectStageSceneManager.Instance;
			int missionId = MissionMgr.MissionManager.Instance._missionID;
			// A retry phase with the prologue or battle bit set counts as a resume and skips the
			// AP check.
			bool resume = ( Common.RetryDataManager.Instance.GetRetryPhaseId() & ( Common.RETRY_PHASE.PROLOGE | Common.RETRY_PHASE.BATTLE ) ) != 0;
			// With 8 AP and a mission costing 10, the recovery dialog opens; with 10 AP it does
			// not.
			if( !resume && UserInfo.Instance.GetAp() < g_db.MissionBattleParam.get_APValue( missionId ) )
			{
				bool closed = false, yes = false;
				CommonDlgCtrl002 dlg = UIToolCommon.CreateCommonDialog();
				// closed is set by the dialog's close callback and yes only by its right button,
				// so closing any other way declines.
				dlg.CommonDlg02_Initialize( false, MSG_RECOVER_AP, () => closed = true );
				dlg.SetOverWriteMainText( AttractUserInput.Singleton.ExchangeMessageString( g_db.UIMessageTable.get_message( MSG_RECOVER_AP ),
					new int[] { g_db.ShopParam.get_limitNumber( SHOP_RECOVER_AP_PRICE ), UserInfo.Instance.GetDiamond() } ) );
				dlg.SetClickCallR( () => yes = true );
				while( !closed ) yield return null;
				if( !yes )
				{
					AttractUserInput.Singleton.IsInput = false;
					yield break;
				}
				// The recovery must finish without error before the start request is sent; a
				// failure ends the sortie here.
				scene.RequestRecoverAP();
				while( NetworkManager.instance.IsRunning() ) yield return null;
				if( scene.IsRecoverAPError() )
				{
					AttractUserInput.Singleton.IsInput = false;
					yield break;
				}
			}

			scene.RequestSingle();
			while( NetworkManager.instance.IsRunning() ) yield return null;
			if( scene.IsErrorStartSingle() )
			{
				AttractUserInput.Singleton.IsInput = false;
				yield break;
			}
			// On resume, the result id and continue key come from the retry data and are set after
			// the start request has finished.
			if( resume )
			{
				BattleDataInfo.InitBattleDataInfo.SetResultId( Common.RetryDataManager.Instance.GetResultId() );
				BattleDataInfo.InitBattleDataInfo.SetContinueKey( Common.RetryDataManager.Instance.GetContinueKey() );
			}
			// The battle data is initialized only after the start request succeeds, and the screen
			// closes before the scene moves to the scenario.
			BattleDataInfo.InitBattleDataInfo.InitializeAsSingleBattleUseUnitComposeManagerAndUnitDataInfo( missionId );
			Close();
			AttractUserInput.Singleton.IsInput = false;
			scene.SortieToScenario();
		}

		void Close()
		{
			Destroy( m_layout );
			Destroy( gameObject );
		}
	}
}
