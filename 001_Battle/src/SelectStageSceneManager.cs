/*
 * Runs the stage-select scene: Awake keeps one instance, adds any missing input, mission and
 * compose managers, and puts up a fade screen. Start is a coroutine that waits for those services,
 * fetches the stage and support lists (except in attract or multi mode), loads banner atlases and
 * sets compose sort and filters. It then hands control to one of three paths: a scenario, matching
 * for a multi invite, or the INIT state that Update turns into mode selection. The transition
 * methods swap which m_objman objects are active, create the main component for the next step and
 * set m_state. Most of them use AttractUserInput.Singleton.IsInput as a lock, so a second click is
 * ignored until the next view sets it back to false.
 */
using UnityEngine;
using System.Collections;
using SelectStage;
using AttractInput;
using Tutorial;
using static g_db;
using selectSupportScene;
using Common.Menu;
using System.Collections.Generic;
using Common;
using Scenario;

public class SelectStageSceneManager : TBsingletonMonoBehaviour<SelectStageSceneManager>
{
	/// <summary>
	/// Update does work only in INIT. The other states are markers that the click handlers and the
	/// Escape gate check.
	/// </summary>
	private SELSTAGE_STATE		m_state = SELSTAGE_STATE.NONE;	
	/// <summary>
	/// Added to this GameObject in Awake. Every view change goes through it by integer index.
	/// </summary>
	private SelectStageObjectManager m_objman;					
	/// <summary>
	/// Holds the results of the list, single-start and AP requests, which the query methods near
	/// the end read back.
	/// </summary>
	private SelStage_Net m_netstage = new SelStage_Net();		
	/// <summary>
	/// Set by the solo and multi clicks or by a multi invite. MissionToSupport branches on it, and
	/// StageToModeSelect resets it to NONE.
	/// </summary>
	public SELECT_MODE _mode = SELECT_MODE.NONE;				
	public SELECT_EVENTTYPE _eventType = SELECT_EVENTTYPE.NORMAL;	
	private brivovio.TBaudio.Handle m_hBgm = default;								
	
	public delegate void CallEscapeInput();
	/// <summary>
	/// Update calls this on Escape only outside NONE, WAIT and INIT. Mode selection binds it to
	/// OnClickReturn, and SortieToScenario clears it.
	/// </summary>
	public CallEscapeInput _escapeInput	= null;							
	
	/// <summary>
	/// Awake resets both to null, yet CheckBannerAtlasData reads their banner_atlas after the list
	/// requests, so they must be filled by then.
	/// </summary>
	public REM_STRUCT_banner_data banner_data_solo		= null;			
	public REM_STRUCT_banner_data banner_data_multi		= null;			

	public MissionInfoDialogCtrl missionInfoDialog		= null;			

	/// <summary>
	/// Set in Start when tutorial_state is 0 outside attract, multi and invite. It makes Update's
	/// INIT branch run MultiStartTutorial, which clears it when done.
	/// </summary>
	protected bool _multiStartTutorialFlg = false;						
	
	/// <summary>
	/// Used only with Contains and Enqueue, so it acts as a set of atlas ids already requested.
	/// </summary>
	private Queue<int> m_bannerLoad = new Queue<int>();
	
	public enum SELECT_MODE : int
	{
		NONE = 0,				
		SOLO,					
		MULTI,					
	}
	public enum SELECT_EVENTTYPE : int
	{
		NONE		= 0,		
		NORMAL,					
		EVENT,					
	}
	public enum SELSTAGE_STATE : int
	{
		NONE = 0,
		INIT,
		WAIT,
		STAGE_SELECT_MODE,
		STAGE_SELECT_UPDATE,
		SUPPORT_UPDATE,
		SORTIE_UPDATE,
		SCENARIO_UPDATE,
		MATCHING,
		DISP_OVER,
		NET_ERROR,
	}

	public SelectStageObjectManager objman												
	{
		get{ return m_objman; }
	}

	
	/// <summary>
	/// Builds the shared services before Start runs. Start depends on the compose manager and the
	/// AttractUserInput object that are created here.
	/// </summary>
	void Awake ()
	{
		// Only this component is destroyed, not its GameObject, so an extra copy leaves the
		// existing instance in charge.
		if( this != TBsingletonMonoBehaviour<SelectStageSceneManager>.Instance )
		{
            UnityEngine.Object.Destroy( this );
			return;
		}
		
		GameObject obj = GameObject.Find( "AttractUserInput" );
		if( obj == null )
		{
            // The object is renamed so a later GameObject.Find("AttractUserInput") finds it and no
            // second copy is made.
            GameObject	inputprefab = Instantiate(Resources.Load("Prefabs/AttractUserInput"), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
				         inputprefab.name = "AttractUserInput";
		}
		if( TBsingletonMonoBehaviour<MissionMgr.MissionManager>.Instance == null )
		{
			GameObject mission_mgr = new GameObject();
			mission_mgr.name = "MissionManager";
			mission_mgr.AddComponent<MissionMgr.MissionManager>();
		}
		if( TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance == null )
		{
			GameObject compose_mgr = new GameObject();
			compose_mgr.name = "UnitComposeManager";
			compose_mgr.AddComponent<ComposeMgr.UnitComposeManager>();
		}
		// The "FADE_SCREEN" key must match the one used by DeleteFadeOut in
		// WaitLoadingToStageSelect and MultiStartTutorial, or the fade never goes away.
		AttractUserInput.Singleton.CreateFadeOut( "2DUI/dlgPanel", 90, 1.0f, "FADE_SCREEN" );
		
		m_state				= SELSTAGE_STATE.NONE;
		m_objman			= gameObject.AddComponent<SelectStageObjectManager>();
		// A true value acts as an input lock for the handlers below, so input starts unlocked.
		AttractUserInput.Singleton.IsInput = false;
		m_netstage	= new SelStage_Net();
		
		banner_data_solo		= null;
		banner_data_multi		= null;
		
		_multiStartTutorialFlg	= false;
	}
	
	void OnDisable(){	ClearInstance();	}
	
	
	IEnumerator Start ()
	{
		_escapeInput = null;
		_mode = SELECT_MODE.NONE;
		m_bannerLoad = new Queue<int>();
		// Polls once per frame until the instance reports it is initialized.
		while( TBsingletonMonoBehaviour<brivovio.BrivoVioInstance>.Instance.IsInitialize() == false ){	yield return null;	}
		if( !UserInfo.isAttractMode )
		{
			m_hBgm = brivovio.TBaudio.Play( 246 );
		}
		AttractUserInput.Singleton.LoadWithTips();	
		// Waits until the compose manager's request has ended and a NetworkManager exists, because
		// the requests below go through it.
		while( TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.isRequestEnd == false ){	yield return null;	}
		while( NetworkManager.instance == null ){ yield return null; }

		// Only a normal entry fetches lists. Attract mode or a return to multi skips the network
		// and loads only atlas 0.
		if( !UserInfo.isAttractMode && !OutGameUIInfo.m_multiFlg )
		{
			// Both requests are queued first, and StartRequest then sends them. IsRunning is
			// polled until they finish.
			m_netstage.RequestStageList( this );
			m_netstage.RequestSupportList( this );
			NetworkManager.instance.StartRequest();
			while( NetworkManager.instance.IsRunning() ){	yield return null;	}
			if( m_netstage.IsStageListError() || m_netstage.IsSupportListError() )
			{
				yield return StartCoroutine( AttractUserInput.Singleton.WaitStopLoading() );
				m_state = SELSTAGE_STATE.NET_ERROR;
				// A generic dialog is shown here only when a failed result carries an empty
				// ErrorCode. Either way the coroutine ends in NET_ERROR, so Update never reaches
				// INIT.
				if( (m_netstage.statge_list_result!=null && m_netstage.statge_list_result.ErrorCode==string.Empty)
				||	(m_netstage.support_list_result!=null && m_netstage.support_list_result.ErrorCode==string.Empty)	)
				{
					ErrorDlgManager.instance.SetError( string.Empty, 2, 3, null, 0 );
				}
				yield break;
			}
			CheckBannerAtlasData();	
		}
		else
		{
		    m_objman.BannerAtlasLoad( 0, true );	
		}
		AttractUserInput.Singleton.Initialize();
		while( true )
		{
			// Waits for the object manager to report Load_CharaMask before the tutorial and header
			// setup.
			if( m_objman.Load_CharaMask )
				break;
			yield return null;
		}
		
		// The tutorial runs only on a normal entry with tutorial_state equal to 0.
		// MultiStartTutorial sets bit 0 at the end, so it runs once.
		if( !UserInfo.isAttractMode && !OutGameUIInfo.m_multiFlg && !OutGameUIInfo.IsMultiInvite() && UserInfo.tutorial_state == 0 )
		{	
			if( OutGameTutorialSystem.instance == null )
			{
				OutGameTutorialSystem.CreateInstance();
			}
			OutGameTutorialSystem.instance.CreateTutorialObject();
			while( true )
			{
				if( OutGameTutorialSystem.instance.tutorialPackedObject != null )
				{
					break;
				}
				yield return null;
			}
			_multiStartTutorialFlg = true;
		}
		AttractUserInput.Singleton.InitHeaderInfo();
		
		bool jumpScenario = false;
		// jumpScenario can be true only when a DebugSceneEdit object is in the scene. For example,
		// attract mode without that object still goes to INIT.
		UnityEngine.GameObject debugObj = GameObject.Find("DebugSceneEdit");
		if( debugObj != null )
		{
			DebugSceneEdit debug = debugObj.GetComponent<DebugSceneEdit>();
			if( ( debug != null && debug.debugScenarioStartUp ) || (UserInfo.isAttractMode || OutGameUIInfo.m_multiFlg) )
			{
				jumpScenario = true;
			}
		}

		// Resets the compose list to time order, reversed, with the NOTHING filter on and every
		// class filter off.
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortType 	= ComposeMgr.UnitComposeManager.CURRENT_SORT.TIME;
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder	= ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.REVERSE;
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter( ComposeMgr.UnitComposeManager.CURRENT_FILTER.NOTHING, true );
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter( ComposeMgr.UnitComposeManager.CURRENT_FILTER.ASSULT, false );
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter( ComposeMgr.UnitComposeManager.CURRENT_FILTER.HEAVY, false );
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter( ComposeMgr.UnitComposeManager.CURRENT_FILTER.SUPPORT, false );
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter( ComposeMgr.UnitComposeManager.CURRENT_FILTER.MEDIC, false );
		TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.SetCurrentFilter( ComposeMgr.UnitComposeManager.CURRENT_FILTER.UNATTRIBUTED, false );

		if( jumpScenario )
		{
			SortieToScenario();
		}
		else if( OutGameUIInfo.IsMultiInvite() )
		{
			_mode = SELECT_MODE.MULTI;
			StartingMultiMode();
			MissionToMatching();
			UIToolCommon.ShopMoveEnavle( true );
			GameObject menuObj = m_objman.GetGameObject(5);
			MenuControl menu = menuObj.GetComponent<MenuControl>();
			if( menu != null )
			{
				menu.InitializeEnd();
			}
		}
		else
		{
			// From here Update picks up the flow on the next frame.
			m_state = SELSTAGE_STATE.INIT;
		}
	}
	
	void Update ()
	{
		switch( m_state )
		{
			case SELSTAGE_STATE.INIT:
				// INIT is left at once, so the coroutine below starts only once and is not started
				// again every frame.
				m_state = SELSTAGE_STATE.WAIT;
				if( _multiStartTutorialFlg )
				{
					StartCoroutine( MultiStartTutorial() );
				}
				else
				{
					ActiveObjectSelectMode();
					StartCoroutine( WaitLoadingToStageSelect() );
				}
				break;
			case SELSTAGE_STATE.WAIT:				
				break;
			case SELSTAGE_STATE.STAGE_SELECT_MODE:		
				break;
			case SELSTAGE_STATE.STAGE_SELECT_UPDATE:	
				break;
			case SELSTAGE_STATE.SUPPORT_UPDATE:			
				break;
			case SELSTAGE_STATE.SORTIE_UPDATE:			
				break;
			case SELSTAGE_STATE.SCENARIO_UPDATE:
				break;
			default:
				break;
		}
		// Escape is ignored while loading or initializing and works once a selectable state is
		// reached.
		if( m_state != SELSTAGE_STATE.NONE && m_state != SELSTAGE_STATE.WAIT && m_state != SELSTAGE_STATE.INIT  )
		{
			if( brivovio.TBinput.GetKeyDown( brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape ) && _escapeInput != null )
			{
				_escapeInput();
			}
		}
	}
	
	
#region		バナーリソース
	/// <summary>
	/// Requests each distinct atlas id once. For example, solo 3, multi 3 and stages 3 and 5 lead
	/// to two loads, for 3 and 5.
	/// </summary>
	private void CheckBannerAtlasData()
	{
		if( !m_bannerLoad.Contains(banner_data_solo.banner_atlas) )
		{
			m_bannerLoad.Enqueue( banner_data_solo.banner_atlas );
			m_objman.BannerAtlasLoad( banner_data_solo.banner_atlas, false );	
		}
		if( !m_bannerLoad.Contains(banner_data_multi.banner_atlas) )
		{
			m_bannerLoad.Enqueue( banner_data_multi.banner_atlas );
			m_objman.BannerAtlasLoad( banner_data_multi.banner_atlas, false );	
		}
		List<REM_STRUCT_stage_data> stageList = TBsingletonMonoBehaviour<UserInfo>.Instance.GetRecvStageList();
		if( stageList.Count > 0 )
		{
			for( int i=0;i<stageList.Count;i++ )		
			{
				// Stages without banner data are skipped.
				if( stageList[i].banner_data != null )	
				{
					if( !m_bannerLoad.Contains(stageList[i].banner_data.banner_atlas) )
					{
						m_bannerLoad.Enqueue( stageList[i].banner_data.banner_atlas );
						m_objman.BannerAtlasLoad( stageList[i].banner_data.banner_atlas, false );	
					}
				}
			}
		}
	}
#endregion

	/// <summary>
	/// Waits for loading to stop, removes the fade, finishes menu setup, and only then opens the
	/// STAGE_SELECT_MODE state that the click handlers require.
	/// </summary>
	public IEnumerator WaitLoadingToStageSelect()
	{
		yield return StartCoroutine( AttractUserInput.Singleton.WaitStopLoading() );
		AttractUserInput.Singleton.DeleteFadeOut( "FADE_SCREEN" );
		UIToolCommon.ShopMoveEnavle( true );
		GameObject menuObj = m_objman.GetGameObject(5);
		MenuControl menu = menuObj.GetComponent<MenuControl>();
		if( menu != null )
		{
			menu.InitializeEnd();
		}
		m_state = SELSTAGE_STATE.STAGE_SELECT_MODE;
		
	}
	
	
	/// <summary>
	/// Builds the same layout as ActiveObjectSelectMode, but the mode, back and menu-tab buttons
	/// stay disabled until the tutorial stops running.
	/// </summary>
	public IEnumerator MultiStartTutorial()
	{
		m_objman.SetObjectActive( 0, true  );	
		m_objman.SetObjectActive( 1, true  );	
		m_objman.SettingBtnSolo( new EventDelegate( OnClickSoloMode ) );	
		m_objman.SettingBtnMulti( new EventDelegate( OnClickMultiMode ) );	
		m_objman.SetObjectActive( 2, true  );	
		m_objman.SetObjectActive( 3, false );	
		m_objman.SetObjectActive( 4, false );	
		
		GameObject obj = m_objman.GetGameObject(0);
		GameObject solobtn = obj.transform.Find("Btn_Solo_001").gameObject;
		solobtn.GetComponent<UIButton>().isEnabled = false;
		obj = m_objman.GetGameObject(1);
		GameObject multibtn = obj.transform.Find("Btn_Multi_001").gameObject;
		multibtn.GetComponent<UIButton>().isEnabled = false;
		
		UIButtonMessage com = GameObject.Find("2DUI/FrontPanel/Main_BackBtn").GetComponent<UIButtonMessage>();
		com.target = gameObject;
		com.functionName = "OnClickReturn";
		_escapeInput = OnClickReturn;
		UIImageButton imgback = GameObject.Find("2DUI/FrontPanel/Main_BackBtn").GetComponent<UIImageButton>();
		imgback.isEnabled = false;
		GameObject menuTab = GameObject.Find("MainMenu_Menu_Tab");
		UIImageButton menutabimgbtn = menuTab.GetComponent<UIImageButton>();
		menutabimgbtn.isEnabled = false;
		AttractUserInput.Singleton.SetHeaderText( UIMessageTable.get_header( 146 ) );
		AttractUserInput.Singleton.IsInput = false;
		yield return StartCoroutine( AttractUserInput.Singleton.WaitStopLoading() );
		AttractUserInput.Singleton.DeleteFadeOut( "FADE_SCREEN" );
		// If StartTutorial(10) returns false, the task 102 is started instead. Either way the loop
		// below waits on isRunning.
		if( OutGameTutorialSystem.instance.StartTutorial( 10 ) == false )
		{
			OutGameTutorialSystem.instance.StartTutorialTask( 102 );
		}
		while( OutGameTutorialSystem.instance.isRunning )
		{
			yield return null;
		}
		imgback.isEnabled = true;
		menutabimgbtn.isEnabled = true;
		solobtn.GetComponent<UIButton>().isEnabled = true;
		multibtn.GetComponent<UIButton>().isEnabled = true;
		GameObject menuObj = m_objman.GetGameObject(5);
		MenuControl menu = menuObj.GetComponent<MenuControl>();
		if( menu != null )
		{
			menu.InitializeEnd();
		}
		// Sets bit 0 so the tutorial_state == 0 test in Start fails on later visits, and reports
		// progress 10.
		UserInfo.tutorial_state |= 1;
		UserInfo.SendTutorialProgress( 10 );
		UIToolCommon.ShopMoveEnavle( true );
		m_state = SELSTAGE_STATE.STAGE_SELECT_MODE;
		_multiStartTutorialFlg = false;
	}
	
	/// <summary>
	/// The back button finds its handler by the name in functionName, so "OnClickReturn" must match
	/// the method name. Clearing IsInput reopens input after a transition locked it.
	/// </summary>
	private void ActiveObjectSelectMode()
	{
		m_objman.SetObjectActive( 0, true  );	
		m_objman.SetObjectActive( 1, true  );	
		m_objman.SettingBtnSolo( new EventDelegate( OnClickSoloMode ) );	
		m_objman.SettingBtnMulti( new EventDelegate( OnClickMultiMode ) );	
		m_objman.SetObjectActive( 2, true  );	
		m_objman.SetObjectActive( 3, false );	
		m_objman.SetObjectActive( 4, false );	
		UIButtonMessage com = GameObject.Find("2DUI/FrontPanel/Main_BackBtn").GetComponent<UIButtonMessage>();
		com.target = gameObject;
		com.functionName = "OnClickReturn";
		_escapeInput = OnClickReturn;
		AttractUserInput.Singleton.SetHeaderText( UIMessageTable.get_header( 146 ) );
		AttractUserInput.Singleton.IsInput = false;
	}
	/// <summary>
	/// Each call creates a new SelectStageMain object. isReturn tells it whether the player came
	/// back from a later step.
	/// </summary>
	private void ActiveObjectSelectStage(bool isReturn = false)
	{
		m_objman.SetObjectActive( 0, false );	
		m_objman.SetObjectActive( 1, false );	
		m_objman.SetObjectActive( 2, true  );	
		m_objman.SetObjectActive( 3, true  );	
		m_objman.SetObjectActive( 4, true  );	
		
	GameObject obj = new GameObject();
		obj.name = "SelectStageMain";
		SelectStageMain main = obj.AddComponent<SelectStageMain>();
		main._isReturn = isReturn;
	}
	/// <summary>
	/// Closes the menu first if it is showing, then shows objects 0 to 4 as stage selection does
	/// and creates a SupportSelectMain.
	/// </summary>
	private void ActiveSelectSupport()
	{
		GameObject menuObj = m_objman.GetGameObject(5);
		MenuControl menu = menuObj.GetComponent<MenuControl>();
		if( menu.GetDispMenu() )
		{
			menu.AnimationMenu();
		}
		m_objman.SetObjectActive( 0, false );	
		m_objman.SetObjectActive( 1, false );	
		m_objman.SetObjectActive( 2, true  );	
		m_objman.SetObjectActive( 3, true  );	
		m_objman.SetObjectActive( 4, true  );	

		AttractUserInput.Singleton.SetHeaderText( UIMessageTable.get_header( 149 ) );
		
	GameObject obj = new GameObject();
		obj.name = "SupportSelectMain";
		obj.AddComponent<SupportSelectMain>();
	}
	/// <summary>
	/// Unlike the stage and support views, this hides objects 3 and 4 and keeps only object 2.
	/// </summary>
	private void ActiveSortie()
	{
		m_objman.SetObjectActive( 0, false );	
		m_objman.SetObjectActive( 1, false );	
		m_objman.SetObjectActive( 2, true  );	
		m_objman.SetObjectActive( 3, false );	
		m_objman.SetObjectActive( 4, false );	
		
		AttractUserInput.Singleton.SetHeaderText( UIMessageTable.get_header( 150 ) );
		
	GameObject obj = new GameObject();
		obj.name = "sortieConfirmMain";
		obj.AddComponent<Sortie.SortieConfirmMain>();
	}

	
	/// <summary>
	/// Acts only on the mode-select screen while input is unlocked, and locks input before leaving
	/// the scene.
	/// </summary>
	public void OnClickReturn()
	{
		if( m_state != SELSTAGE_STATE.STAGE_SELECT_MODE )
		{
			return;
		}
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		AttractUserInput.Singleton.IsInput = true;
		
		ReturnMyPage();
	}
	public void ReturnMyPage()
	{
		// Character data is unloaded before the scene changes to "Mypage".
		AttractUserInput.Singleton.AllCharacterDataUnload();
		CommonMoveScene.MoveScene( "Mypage" );
	}
	
	/// <summary>
	/// Locks input, records MULTI and opens stage selection. The same guards as the solo handler
	/// apply.
	/// </summary>
	public void OnClickMultiMode()
	{
		if( m_state != SELSTAGE_STATE.STAGE_SELECT_MODE )
		{
			return;
		}
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		_mode = SELECT_MODE.MULTI;
		AttractUserInput.Singleton.IsInput = true;
		ActiveObjectSelectStage();
		m_state = SELSTAGE_STATE.STAGE_SELECT_UPDATE;
	}
	
	public bool CheckMultiDeck()
	{
		// The primary deck index is passed plus one. The result is true only when the first two
		// unit ids are both non-zero, so [12, 0, ...] gives false.
		UserInfo.DECK_DATA deck_data = TBsingletonMonoBehaviour<UserInfo>.Instance.GetDeckData(TBsingletonMonoBehaviour<UserInfo>.Instance.GetPrimaryDeck() +1);
		if( deck_data.unitIdArray[0] != 0 && deck_data.unitIdArray[1] != 0 )
		{
			return true;
		}
		return false;
	}

	public void OnClickSoloMode()
	{
		if( m_state != SELSTAGE_STATE.STAGE_SELECT_MODE )
		{
			return;
		}
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		AttractUserInput.Singleton.IsInput = true;
		_mode = SELECT_MODE.SOLO;
		ActiveObjectSelectStage();
		m_state = SELSTAGE_STATE.STAGE_SELECT_UPDATE; 
	}
	/// <summary>
	/// This does not set the lock itself. ActiveObjectSelectMode clears IsInput, so mode selection
	/// accepts input again.
	/// </summary>
	public void StageToModeSelect()
	{
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		ActiveObjectSelectMode();
		_mode = SELECT_MODE.NONE;
		m_state	= SELSTAGE_STATE.STAGE_SELECT_MODE;
	}
	public void MissionToSupport()
	{
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		AttractUserInput.Singleton.IsInput = true;
		
		// Multi mode goes to matching instead of support selection, and m_state becomes MATCHING.
		if( _mode == SELECT_MODE.MULTI )
		{
			MissionToMatching();
		}
		else
		{
			ActiveSelectSupport();
			m_state = SELSTAGE_STATE.SUPPORT_UPDATE;
		}
	}
	public void SupportToStage()
	{
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		AttractUserInput.Singleton.IsInput = true;
		ActiveObjectSelectStage(true);
		m_state = SELSTAGE_STATE.STAGE_SELECT_UPDATE;
	}
	public void SupportToSortie()
	{
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		AttractUserInput.Singleton.IsInput = true;
		ActiveSortie();
		m_state = SELSTAGE_STATE.SORTIE_UPDATE;
	}
	public void SortieToSupport()
	{
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		AttractUserInput.Singleton.IsInput = true;
		ActiveSelectSupport();
		m_state = SELSTAGE_STATE.SUPPORT_UPDATE;
	}
	/// <summary>
	/// Removes two named 2DUI objects and every m_objman object, then starts the prologue scenario
	/// in story mode. Clearing _escapeInput stops Update from calling the old back handler.
	/// </summary>
	public void SortieToScenario()
	{
		if( AttractUserInput.Singleton.IsInput == true )
		{
			return;
		}
		AttractUserInput.Singleton.IsInput = true;
		
		GameObject baseObj;
		baseObj = GameObject.Find("2DUI/WorldMap_Set_01");
		if( baseObj != null )	Object.Destroy( baseObj );
		baseObj = GameObject.Find("2DUI/Area_Cur_Set01");
		if( baseObj != null )	Object.Destroy( baseObj );
		
	GameObject obj = new GameObject();
		obj.name = "StageScenario";
		StageScenario scenario = obj.AddComponent<StageScenario>();
		scenario.SettingScenarioMode( StageScenario.SCENARIO_MODE.PROLOGUE, StageScenario.CALL_MODE.STORY );
		_escapeInput = null;
		m_objman.AllDestroy();
		m_state = SELSTAGE_STATE.SCENARIO_UPDATE;
	}
	public SELECT_MODE GetMode()
	{
		return _mode;
	}

	/// <summary>
	/// On an error it reverses the matching panel's tweens, marks the panel to be destroyed,
	/// shrinks the map to scale 0.125 at (-236, -30) and returns to mode selection. Otherwise it
	/// goes back to stage selection with isReturn set to true.
	/// </summary>
	public void ReturnFromMatching( bool resultError )
	{
		if( resultError )
		{
			GameObject matchingObj = m_objman.GetGameObject(8);

			matchingObj.GetComponent<EndDisable>().StartTw();
			matchingObj.GetComponent<EndDisable>()._destroyFlg = true;
			TweenAlpha matchingtwAlpha = matchingObj.GetComponent<TweenAlpha>();
			if( matchingtwAlpha != null )
			{
				matchingtwAlpha.PlayReverse();
			}
			for( int i = 0; i < matchingObj.transform.childCount; i++ )
			{
				Transform childObj = matchingObj.transform.GetChild(i);
				TweenScale childtwSc = childObj.GetComponent<TweenScale>();
				if( childtwSc != null )
				{
					childtwSc.PlayReverse();
				}
			}
			TweenPosition[] grandTweenPosArray = matchingObj.GetComponentsInChildren<TweenPosition>();
			for( int i = 0; i < grandTweenPosArray.Length; i++ )
			{
				{
					if( grandTweenPosArray[i] != null )
					{
						grandTweenPosArray[i].PlayReverse();
					}
					
				}
			}

			GameObject bgObj = m_objman.GetGameObject(2);
			TweenScale twSc = bgObj.GetComponent<TweenScale>();
			// Clears the old onFinished callbacks so they do not fire when this new scale tween
			// ends.
			twSc.onFinished.Clear();
			TweenScale.Begin( bgObj, twSc.duration, new Vector3( 0.125f, 0.125f, 1.0f) );
			
			float dTime = bgObj.GetComponent<TweenPosition>().duration;
			TweenPosition.Begin( bgObj, dTime, new Vector3( -236.0f, -30.0f, 0.0f ) );
			
			ActiveObjectSelectMode();
			m_state = SELSTAGE_STATE.STAGE_SELECT_MODE;
		}
		else
		{
			ActiveObjectSelectStage(true);
		}
		// Object 5 is shown again in both branches, because MissionToMatching may have hidden it.
		m_objman.SetObjectActive( 5, true );	
	}
	
	/// <summary>
	/// Maps the invite's deck value to a relative stage. It then places and scales the map from
	/// StageParam for that stage and places the matching panel from MissionBattleParam for the
	/// deck.
	/// </summary>
	private void StartingMultiMode()
	{
		int deck = 0;
		int mode = 0;
		int stageturn = 0;
		OutGameUIInfo.GetJoinMultiInvite( out deck, out mode );
		stageturn = MissionBattleParam.get_relativeStage( deck );
		
		GameObject bgObj = m_objman.GetGameObject(2);
		bgObj.SetActive(true);
		TBtransform.SetLocalPositionX( bgObj.transform, StageParam.get_scrPosX( stageturn ));
		TBtransform.SetLocalPositionY( bgObj.transform, StageParam.get_scrPosY( stageturn ));
		TBtransform.SetLocalScaleX( bgObj.transform, StageParam.get_centerPosX( stageturn ) );
		TBtransform.SetLocalScaleY( bgObj.transform, StageParam.get_centerPosY( stageturn ) );
		
		GameObject matchingObj = m_objman.GetGameObject(8);
		matchingObj.SetActive(true);
		TBtransform.SetLocalPositionX( matchingObj.transform, MissionBattleParam.get_posX( deck ));
		TBtransform.SetLocalPositionY( matchingObj.transform, MissionBattleParam.get_posY( deck ));
		
		GameObject tex = m_objman.GetGameObject(3);
		tex.SetActive(true);
		GameObject fade = m_objman.GetGameObject(4);
		fade.SetActive(true);
	}
	
	/// <summary>
	/// A visible menu is animated and given SetDisableOrder, while a hidden one has object 5 turned
	/// off directly. A MatchingManager is created only if none exists.
	/// </summary>
	public void MissionToMatching()
	{
		GameObject menuObj = m_objman.GetGameObject(5);
		MenuControl menu = menuObj.GetComponent<MenuControl>();
		if( menu.GetDispMenu() )
		{
			menu.AnimationMenu();
			menu.SetDisableOrder();
		}
		else
		{
			m_objman.SetObjectActive( 5, false );	
		}
		if( TBsingletonMonoBehaviour<MatchingManager>.Instance == null )
		{
			GameObject matchingMgr = new GameObject();
			matchingMgr.AddComponent<MatchingManager>();
			matchingMgr.name = "MatchingManager";
		}
		m_state = SELSTAGE_STATE.MATCHING;
	}
	public void ActiveSelWindow( bool open )
	{
		m_objman.SetObjectActive( 3, open );	
		m_objman.SetObjectActive( 4, open );	
	}
	
	public void RequestSingle()
	{
		// When the retry phase id is of the prologue (16) or the battle (32-47), the mission is resumed from retry data. The
		// start request is skipped, and MissionStartSuccess skips the prologue export.
		if( ( RetryDataManager.Instance.GetRetryPhaseId() & ( RETRY_PHASE.PROLOGE | RETRY_PHASE.BATTLE ) ) == 0 )
		{
			// MissionStartSuccess runs on a successful request, and MissionStartFailed moves the
			// scene into NET_ERROR.
			m_netstage.RequestStartSingle( this,
                new SelStage_Net.NHandleSingleStart.SuccessMess( this.MissionStartSuccess ), new SelStage_Net.NHandleSingleStart.CallFailed( this.MissionStartFailed ) );
			NetworkManager.instance.StartRequest();
		}
		else
		{
		    MissionStartSuccess();
		}
	}
	public void MissionStartSuccess()
	{
		// Runs the same retry test as RequestSingle, so the prologue data for the current mission
		// id is exported only on a fresh start.
		if( ( RetryDataManager.Instance.GetRetryPhaseId() & ( RETRY_PHASE.PROLOGE | RETRY_PHASE.BATTLE ) ) == 0 )
		{
			RetryDataManager.Instance.ExportJsonDataToProloge( TBsingletonMonoBehaviour<MissionMgr.MissionManager>.Instance._missionID );
		}
	}
	
	public void MissionStartFailed()
	{
		m_state = SELSTAGE_STATE.NET_ERROR;
	}
	/// <summary>
	/// Callers poll this and StartSingleResult after RequestSingle to read the outcome kept in
	/// m_netstage.
	/// </summary>
	public bool IsErrorStartSingle()
	{
		return m_netstage.IsStartSingleError();
	}
	public NetworkManager.ResultData StartSingleResult()
	{
		return m_netstage.startsingle_result;
	}
	/// <summary>
	/// buttonType is ignored, and every close of the dialog leads to the "Shop" scene.
	/// </summary>
	public void Callback_ErrorDlgEnd( int buttonType )
	{
		CommonMoveScene.MoveScene( "Shop" );
	}
	
	/// <summary>
	/// Sends the AP recovery request at once. Callers read the outcome through IsRecoverAPError and
	/// RecoverAPResult.
	/// </summary>
	public void RequestRecoverAP()
	{
		m_netstage.RequestRecoverAP( this );
		NetworkManager.instance.StartRequest();
	}
	public bool IsRecoverAPError()
	{
		return m_netstage.IsRecoverError() ;
	}
	public NetworkManager.ResultData RecoverAPResult()
	{
		return m_netstage.restoreap_result;
	}
}
