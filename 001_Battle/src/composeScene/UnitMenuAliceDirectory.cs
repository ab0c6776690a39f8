/*
 * Runs the directory screen of the compose menu as a phase-driven UnitMenuBase subclass. Load
 * brings up the overview, event-unit view and icon selector layouts one by one, initializing each
 * once its resources report loaded, then leaving it inactive and hidden. Initialize requests the
 * directory from the server, waits for the network, sets up the selector's sort and offsets, and
 * fills the list through GenerateParameter. Main handles RETURN_DETAIL by passing through
 * REQUEST_UNIT_LIST, which refills the list once the network is idle. Opening a unit detail moves
 * to SHOW_DETAIL, and ReturnUnitDetail moves back. Leaving fades the layouts out, and Finish
 * restores the selector offset and adds UnitMenuTop to this object.
 */
using UnityEngine;
using composeScene.UnitIcon;
using System.Collections;
using System.Collections.Generic;
using ComposeMgr;

using static g_db;

namespace composeScene
{
	public class UnitMenuAliceDirectory : UnitMenuBase
	{
		#region GUI
		/// <summary>
		/// Main acts only on RETURN_DETAIL and REQUEST_UNIT_LIST, both of which lead back to
		/// SHOW_OVERVIEW; SHOW_OVERVIEW is also the only phase in which OnClickReturn starts the
		/// fade-out.
		/// </summary>
		[System.Serializable()]
		enum Phase
		{
			NONE = -1,

			REQUEST_UNIT_LIST = 0,
			SHOW_OVERVIEW = 1,
			SHOW_DETAIL = 2,
			RETURN_DETAIL = 3,
			
		}
		
		/// <summary>
		/// SerializeField on a private field makes the current phase visible in the Unity
		/// inspector.
		/// </summary>
		[SerializeField()]
		Phase	menuPhase	= Phase.NONE;
		#endregion
		
		//=========================================================================================================
		//								ロード関連
		//=========================================================================================================
		private UnitLayoutOverView		_layoutOverview;
		private Layout.EventUnitView	_layoutUnitDetailCtrl;
		private Layout.IconSelector		_unitSelector;
		
		/// <summary>
		/// Filled from UserInfo in Initialize after the directory request has finished.
		/// </summary>
		private List<REM_STRUCT_directory> mStudentInfoList;

		/// <summary>
		/// Load and the other methods read these three fields without null checks, so this has to
		/// run first.
		/// </summary>
		public override void SetupLayouts()
		{
			_layoutOverview				= _objectManager.LayoutOverView;
			_layoutUnitDetailCtrl		= _objectManager.LayoutEventUnitView;
			_unitSelector				= _objectManager.LayoutIconSelector;
		}
		
		protected override IEnumerator Load()
		{
			UnitLayoutBase[]	layouts	= new UnitLayoutBase[]{
				_layoutOverview,
				_layoutUnitDetailCtrl,
				_unitSelector,
			};
			
			foreach( UnitLayoutBase layout in layouts )
			{
				// Layouts that are already loaded skip loading and Initialize completely and keep
				// their current state.
				if( layout.IsLoaded == true )	continue;
				
				AttractInput.AttractUserInput.Singleton.Load();
				layout.LoadResource();
				
				// Waits at least one frame after LoadResource, then polls IsLoaded once per frame.
				yield return null;

				while( layout.IsLoaded == false )	yield return null;

				yield return StartCoroutine(layout.Initialize());

				// Each newly loaded layout starts inactive and hidden; StartFadeIn makes them
				// visible again.
				layout.SetActive( false );
				layout.SetVisibility( false );
			}
			
			yield return null;

			yield return StartCoroutine( FinishedLoad() );
		}
		
		//=========================================================================================================
		//								開始関連
		//=========================================================================================================
		protected override IEnumerator Initialize()
		{
			SetActive( false );
			
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(159));
			// Stays true through the request and setup and is cleared at the end; OnClickReturn
			// ignores back presses while it is true.
			AttractInput.AttractUserInput.Singleton._isHidePanel	= true;

			UserInfo.Instance.RequestDirectory();
			NetworkManager.instance.StartRequest();

			// Waits one frame at a time until the directory request ends, so GetDirectory reads
			// the response.
			while( NetworkManager.instance.IsRunning() == true ) {
				yield return null;
			}

			mStudentInfoList = UserInfo.Instance.GetDirectory();
			
			_layoutOverview.SetDolocy();
			_layoutUnitDetailCtrl.SetupDolocy();
			
			UnitComposeManager.Instance.currentSortOrder = UnitComposeManager.CURRENT_SORTORDER.NORMAL;
			UnitComposeManager.Instance.currentSortType = UnitComposeManager.CURRENT_SORT.RARE;
			
			while( _unitSelector.IsLoaded == false )	yield return null;
			
			_unitSelector.SetVisibility( true );
			
			_unitSelector.SetOpenSortDialogHandler(OepnSortDialog);
			_unitSelector.SetCloseSortDialogHandler(CloseSortDialog);
			
			// The cached top position and center offset feed setPlateOffset_Directory;
			// updateOffset undoes the offset with ResetPlateOffset_Directory when the menu
			// finishes.
			_unitSelector.CasheCntTopPos();
			float	off		= _unitSelector.GetCountCenterY();

			_unitSelector.setPlateOffset_Directory( off );
			
			_unitSelector.SetDirectoryCount();
			
			// The selector calls GenerateParameter once per index to build each icon.
			_unitSelector.UpdateUnitItemFromDirectoryList( GenerateParameter, false );
				
			_unitSelector.SetupSortButton();

			yield return null;

			// Applied after SetupSortButton and one frame later, limiting the sort options to
			// these flags.
			_unitSelector.SetSortMask(	UnitIcon.SortMask.CATEGORY | UnitIcon.SortMask.SORT_ASC | UnitIcon.SortMask.DESC 
			                          | UnitIcon.SortMask.COMP_UN | UnitIcon.SortMask.COMP_OWNED | UnitIcon.SortMask.SEL_UN | UnitIcon.SortMask.SEL_OWNED );

			while( gameObject.activeSelf == false )	yield return null;
			
			yield return null;
			
			menuPhase = Phase.SHOW_OVERVIEW;

			AttractInput.AttractUserInput.Singleton._isHidePanel	= false;
			
			StartRequest();
		}
		
		protected override void PostRequest(){
			_unitSelector.Reflesh( true );
		}

		protected override void StartFadeIn()
		{
			// Makes all three layouts visible and starts their frame-in animations; IsFinishedFade
			// reports done once all three have stopped.
			_layoutOverview.SetVisibility(true);
			_layoutUnitDetailCtrl.SetVisibility(true);
			_unitSelector.SetVisibility( true );

			_layoutOverview.FrameIn();
			_layoutUnitDetailCtrl.FrameIn();
			_unitSelector.FrameIn();
			
			_systemPhase = SystemPhase.FADE_IN;
		}

		protected override void PostFadeIn()
		{
			base.PostFadeIn();
			
			menuPhase = Phase.SHOW_OVERVIEW;
			
			SetActive( true );
		}
		
		//=========================================================================================================
		protected override void Main()
		{
			// SHOW_OVERVIEW and SHOW_DETAIL do nothing per frame; SHOW_DETAIL ends only through
			// ReturnUnitDetail.
			switch (menuPhase)
			{
				case Phase.RETURN_DETAIL:
				{
					// RETURN_DETAIL lasts one call. REQUEST_UNIT_LIST then retries each call until
					// the network is idle before rebuilding the list.
					menuPhase = Phase.REQUEST_UNIT_LIST;
					break;
				}
				case Phase.REQUEST_UNIT_LIST:	
				{
					if( NetworkManager.instance.IsRunning() == false )	
					{
						AttractInput.AttractUserInput.Singleton.InitHeaderInfo();

						_layoutOverview.SetVisibility(true);
						_layoutUnitDetailCtrl.SetVisibility(true);
						_unitSelector.SetVisibility( true );
								
						_unitSelector.UpdateUnitItemFromDirectoryList( GenerateParameter, false );

						menuPhase = Phase.SHOW_OVERVIEW;
					}
					
					break;
				}
			}
		}

		//=========================================================================================================
		//								終了関連
		//=========================================================================================================
		
		protected override void StartFadeOut()
		{
			//リストを閉じない

			SetActive( false );
			
			// SetActive(false) above blocks input during the frame-out animations; the list
			// layouts are animated out, not closed.
			_layoutOverview.FrameOut();
			_layoutUnitDetailCtrl.FrameOut();
			_unitSelector.FrameOut();
			
			_systemPhase = SystemPhase.FADE_OUT;
		}

		protected override void Finish()
		{
			// The work is done in updateOffset, so the selector offset is reset a frame before
			// base.Finish runs.
			StartCoroutine(updateOffset());
		}
		
		protected override bool IsFinishedFade()
		{
			return _layoutOverview.IsStopAnimation() && _layoutUnitDetailCtrl.IsStopAnimation() && _unitSelector.IsStopAnimation();
		}

		//=========================================================================================================
		//								開始し関連
		//=========================================================================================================
		private UnitIcon.DATA GenerateParameter( int index )
		{	
			// directoryOpenState picks the icon style. 1 gives a normal icon that opens its
			// detail. 2 gives a darkened icon whose detail handler is still CreateUnitDetail. Any
			// other value gives a passive dark icon with no level, type 0, and the nodata handler,
			// which always returns false. Example: a unit in state 2 looks dark but can still open
			// its detail.
			UnitIcon.DATA	item	= UnitIcon.DATA.CreateFromDirectoryData( index );
				
			item.IconSelectorType	= IconSelectorType.UNIT_OVERVIEW;
			item.anim		= true;						//アニメ

			switch( item.directoryOpenState )
			{
				case 1:	
				{
					item.disable	= false;
					item.IconStatus	= IconStatus.FREE;
					item.IconSelectedType	= IconSelectedType.NOT_SELECTED;
					item.ShowDatailType	= CreateUnitDetail;
					item.Type	= g_db.UnitParam.get_type( item.unitId );
					break;
				}
					
				case 2:	
				{
					item.disable	= true;					//Tureだと真っ暗
					item.IconStatus	= IconStatus.FREE;
					item.IconSelectedType	= IconSelectedType.NOT_SELECTED;
					item.ShowDatailType	= CreateUnitDetail;
					item.Type	= g_db.UnitParam.get_type( item.unitId );
					break;
				}
					
				default:	
				{
					item.disable	= true;
					item.IconStatus	= IconStatus.PASSIVE;
					item.IconSelectedType	= IconSelectedType.NOT_SELECTED;
					item.noLevel	= true;						//Lv非表示
					item.ShowDatailType	= nodata;						//情報なし
					item.Type	= 0;							//タイプなし

					break;
				}
			}

			return item;
		}

		//データ更新後の処理
		IEnumerator ConfirmDeckData(int userDeckID)
		{
			// Waits until the network is idle, then hides all three layouts, disables input and
			// hides the system panel.
			while (NetworkManager.instance.IsRunning()) {
				yield return null;
			}

			_layoutOverview.SetVisibility(false);
			_layoutUnitDetailCtrl.SetVisibility(false);
			_unitSelector.SetVisibility( false );

			SetActive( false );
			
			HideSystemPanel();
		}
		
		//Detailの表示=================================================================================================
		void ShowDetail()
		{
			// Builds a UnitDetailMain2 object directly instead of going through
			// base.CreateUnitDetail, then moves to SHOW_DETAIL.
			ShowSystemPanel();
			
			GameObject oUnitDetail = new GameObject();
			
			_unitDetail = oUnitDetail.AddComponent<UnitDetail.UnitDetailMain2>();
			
			_unitDetail.UnitDetailParam( false );
			
			oUnitDetail.name = "UnitDetailMain";
			
			menuPhase = Phase.SHOW_DETAIL;
		}

		//ダイアロク開閉ハンドラー
		private bool OepnSortDialog()
		{
			// Refuses to open the sort dialog while input is off. Otherwise it disables input;
			// CloseSortDialog turns it back on and rebuilds the list with the chosen sort.
			if (IsActive() == false)
			{
				return false;
			}
		
			SetActive( false );

			return true;
		}

		private void CloseSortDialog()
		{
			SetActive( true );

			_unitSelector.UpdateUnitItemFromDirectoryList( GenerateParameter, false );
		}
		private bool nodata( int unitId )
		{
			return false;
		}
		protected override bool CreateUnitDetail( int unitId )
		{
			// Ignored while input is off. When the base creates the detail, the selector's detail
			// control is reset, the panel is hidden and the phase moves to SHOW_DETAIL.
			if( IsActive() == false )
			{
				return false;
			}
			
			if( base.CreateUnitDetail( unitId ) == true )
			{
				_unitSelector.ResetDetailControl();

				AttractInput.AttractUserInput.Singleton._isHidePanel	= true;
				
				menuPhase = Phase.SHOW_DETAIL;

				return true;
			}
			
			return true;
		}
		protected override void ReturnUnitDetail(){
			// Destroys the detail object, restores the object manager's backup and returns to
			// SHOW_OVERVIEW with input on; _unitDetail is cleared so no reference to the destroyed
			// object remains.
			SetupReturenButton();
			
			Object.Destroy( _unitDetail.gameObject );
			
			_objectManager.RepairBackup();
			
			menuPhase = Phase.SHOW_OVERVIEW;
			
			AttractInput.AttractUserInput.Singleton._isHidePanel	= false;
			
			_unitDetail = null;
			
			SetActive( true );
		}
		
		//ボタン入力============================================
		protected override void OnClickReturn()
		{
			if( _unitSelector != null )
			{
				// An open sort dialog consumes the back press: the dialog closes and nothing else
				// happens.
				if( _unitSelector.CancelSortDialog() == true )
				{
					//	ダイアロクが開いていたので閉じる
					return;
				}
			}
			
			if( IsActive() == false )
			{
				return;
			}
			
			if( menuPhase == Phase.SHOW_OVERVIEW )
			{
				while( NetworkManager.instance.IsRunning() == true ) {
					return;
				}

				// Because _isHidePanel is set true just below, a second back press during the
				// fade-out is ignored.
				if( AttractInput.AttractUserInput.Singleton._isHidePanel == true )	return;
				
				AttractInput.AttractUserInput.Singleton._isHidePanel	= true;
				
				StartFadeOut();
			}
		}

		IEnumerator updateOffset(){
			// After the offset reset and a one-frame wait, base.Finish runs and UnitMenuTop is
			// added to the same GameObject.
			if( _unitSelector != null )
			{
				_unitSelector.ResetPlateOffset_Directory();
				yield return null;
			}
			
			base.Finish();
			
			gameObject.AddComponent<UnitMenuTop>();
		}

		public override void SetActive( bool f )
		{
			// Passes the flag to all three layouts before the base handling, so their buttons
			// follow this menu's input state.
			_layoutOverview.SetActive( f );
			_layoutUnitDetailCtrl.SetActive( f );

			_unitSelector.SetActive( f );

			base.SetActive( f );
		}
	}
}
