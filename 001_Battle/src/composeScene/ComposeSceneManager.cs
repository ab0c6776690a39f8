/*
 * Starts the unit menu scene. It makes sure the shared managers and the user-input object exist,
 * and during the tutorial it refreshes the user's data over the network. It then loads the face
 * atlases of every owned unit and adds the sub-screen component for the chosen phase. Awake picks
 * the phase, and Start runs Initialize, which goes strictly in sequence: it waits on the network,
 * bundle loading, unit setup, error dialogs and the singleton's loading before each next step.
 * Bundle loading is handed to BundleTypeLoader components, one per bundle type, kept in
 * _bundleLoader. A network failure during the tutorial refresh shows an error and stops before any
 * sub-screen is added.
 */
using AttractInput;
using ComposeMgr;
using Common.Unit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace composeScene
{
    /// <summary>
    /// Integer phase ids. Values 0 to 5 line up with the members of the Phaze enum, which Awake
    /// casts from the value the singleton returns.
    /// </summary>
    public class PHAZE_STATE
    {
        public const int NONE = -1;
        public const int TOP = 0;
        public const int COMPOSE_UNIT = 1;
        public const int BUILD_UP = 2;
        public const int EVOLUTION = 3;
        public const int TRANSFER = 4;
        public const int SHOW_MEDALS = 5;
        public const int SHOW_UNITS = 6;
        public const int DIRECTORY = 7;
        public const int MAX_COUNT = 8;
    }
    /// <summary>
    /// ユニット画面全体のシーン管理
    /// </summary>
    public class ComposeSceneManager : TBsingletonMonoBehaviour<ComposeSceneManager>
    {
        /// <summary>
        /// Serialized, so the inspector value is the default phase. Awake overwrites it when
        /// another screen has requested a specific one.
        /// </summary>
        [SerializeField]
        Phaze _phazeType;

        UnitObjectManager _unitObjectManager;
        /// <summary>
        /// Set by NetConfirmMethod on an invalid or database error, and checked once the tutorial
        /// requests have finished.
        /// </summary>
        bool _netFailed;

        List<REM_STRUCT_event_data> _getEvent = new List<REM_STRUCT_event_data>();
        public List<REM_STRUCT_event_data> getEvent {
            get { return _getEvent; }
        }

        /// <summary>
        /// One loader per bundle type, found by a linear search in RegisterLoadUIResource and
        /// emptied once setup finishes.
        /// </summary>
        [SerializeField]
        List<BundleTypeLoader> _bundleLoader = new List<BundleTypeLoader>();

        /// <summary>
        /// 登録処理
        /// </summary>
        /// <param name="resource"></param>
        void RegisterLoadUIResource( int resource )
        {
            BundleTypeLoader loader = null;

            // The resource's bundle type chooses the loader. For example, two atlas labels share
            // one loader while a texture label gets another. A loader that doesn't exist yet is
            // created on this object.
            int bundleType = g_db.UIParam.get_bundleType( resource );

            foreach ( BundleTypeLoader item in _bundleLoader ) {
                if ( item.bundleType == bundleType ) {
                    loader = item;
                    break;
                }
            }

            if ( loader == null ) {
                loader = BundleTypeLoader.CreateComponent( gameObject, bundleType );
                _bundleLoader.Add( loader );
            }

            loader.RegisterUIParamLabel( resource );
        }

        [System.Serializable]
        enum Phaze
        {
            TOP = 0,
            COMPOSE_UNIT,
            BUILD_UP,
            EVOLUTION,
            UNIT_TRANSFER,
            SHOW_MEDAL,
        }

        void Awake()
        {
            // A value of -1 asks Unity for the platform's default frame rate.
            Application.targetFrameRate = -1;

            // A second manager removes only this component and skips the rest of Awake, leaving
            // the existing instance in charge.
            if ( this != ComposeSceneManager.Instance )
            {
                Destroy( this );
                return;
            }
            NetworkManager.CreateInstance();
            UnitVoiceDataManager.CreateInstance();

            // The user-input object is looked up by name and instantiated from Resources only when
            // it is absent. It is renamed so that later lookups by that name find it.
            GameObject userInput = GameObject.Find( "AttractUserInput" );
            if ( userInput == null )
            {
                GameObject userObj = Instantiate( Resources.Load( "Prefabs/AttractUserInput" ), new Vector3( 0, 0, 0 ), Quaternion.identity ) as GameObject;
                userObj.name = "AttractUserInput";
            }

            if ( ComposeMgr.UnitComposeManager.Instance == null )
            {
                GameObject composeMrg = new GameObject { name = "UnitComposeManager" };
                composeMrg.AddComponent<ComposeMgr.UnitComposeManager>();
            }

            _unitObjectManager = this.gameObject.AddComponent<UnitObjectManager>();

            AttractUserInput.Singleton.useUnreadyChangeBundle = false;
            // A move from another screen (UnitOverError) names the sub-screen to open (PHAZE_STATE), once.
            if ( AttractUserInput.Singleton.IsCheckComposeSceneMove() ) {
                _phazeType = (Phaze)AttractUserInput.Singleton.GetComposeSceneInitialize();
                AttractUserInput.Singleton.ClearComposeSceneMove();
            }
        }

        void OnDisable()
        {
            // Clearing the singleton when this component is disabled lets a newly loaded scene
            // register its own manager.
            ComposeSceneManager.ClearInstance();
        }

        IEnumerator Start()
        {
            yield return StartCoroutine( Initialize() );
        }

        IEnumerator Initialize()
        {
            //  UI初期化開始
            brivovio.TBaudio.Play( TBSE.UNITSELECT );

            GameObject winobj = UIToolCommon.CreateMainStatusWindow();

            var backobj = UIToolCommon.CreateBackBtn();
            GameObject headerobj = UIToolCommon.CreateBackBtnHeader();
            GameObject mainobj = UIToolCommon.CreateMainMenuWindow();
            UIToolCommon.ShopMoveEnavle( false );
            mainobj.GetComponentInChildren<MenuControl>().Initialize( true );
            mainobj.GetComponentInChildren<MenuControl>().current = MenuControl.MENUSCENE.COMPOSE;

            // During the tutorial, the colliders of the menu tab and back button are turned off,
            // blocking their input while the data refresh runs. They are turned back on near the
            // end of Initialize.
            if ( UserInfo.isTutorial )
            {
                Transform tabT = mainobj.transform.Find( "MainMenu_Menu_Tab" );
                if ( tabT ) tabT.collider.enabled = false; 
                if ( backobj ) backobj.collider.enabled = false;

                //  UnitListの更新
                UserInfo.Instance.UpdateUnitList();
                UserInfo.Instance.RequestUnitList( NetConfirmMethod );
                UserInfo.Instance.UpdateDeckData();
                UserInfo.Instance.RequestDeckData( NetConfirmMethod );

                //  ユーザ情報取得
                UserInfo.Instance.RequestUserData( NetConfirmMethod);

                // The three requests are queued with NetConfirmMethod as their error callback and
                // then sent together. The loop waits a frame at a time until the network manager
                // is idle.
                NetworkManager.instance.StartRequest();

                while ( NetworkManager.instance.IsRunning() )    { yield return null; }

                // Either the user info's own flag or this manager's flag shows an error dialog and
                // ends initialization. An error that is already registered also ends it, without
                // adding a new one.
                if ( UserInfo.Instance._netFailed || _netFailed )     //  ネットワーク通信失敗
                {
                    ErrorDlgManager.instance.SetError( string.Empty, 1, 2, null, 0 );
                    yield break;
                }

                if ( ErrorDlgManager.instance.IsRegisteredError() )    { yield break; }
            }

            // The owned units' face atlases (UnitParam faceAtlasLabel), loaded by one loader per bundle type.
            foreach ( int key in UnitDataInfo.GetUnitDataListKeys() )  { RegisterLoadUIResource( g_db.UnitParam.get_faceAtlasLabel( UnitDataInfo.GetDataUnitId( key ) ) ); }
            // Every loader starts its loads before any setup coroutine runs, so loads of different
            // bundle types overlap while setup still happens one loader at a time, in list order.
            foreach ( BundleTypeLoader loader in _bundleLoader )        { loader.StartLoadBundle(); }
            foreach ( BundleTypeLoader loader in _bundleLoader )        { yield return StartCoroutine( loader.SetupObject() ); }
            // Each loader has destroyed itself by this point, so only their references are dropped
            // here.
            _bundleLoader.Clear();

            string phazeName = string.Empty;
            // The phase selects the component name added below. For example, Phaze.BUILD_UP gives
            // UnitMenuBuildup. A value with no case leaves the name empty.
            switch ( _phazeType ) {
                case Phaze.TOP:
                    //  トップ
                    phazeName = "UnitMenuTop";
                    break;
                case Phaze.COMPOSE_UNIT:
                    //  ユニット編成
                    phazeName = "UnitMenuCompose";
                    break;
                case Phaze.BUILD_UP:
                    //  ユニット強化
                    phazeName = "UnitMenuBuildup";
                    break;
                case Phaze.EVOLUTION:
                    //  メダル進化
                    phazeName = "UnitMenuEvolution";
                    break;
                case Phaze.SHOW_MEDAL:
                    //  図鑑
                    phazeName = "UnitMenuShowMedals";
                    break;
                case Phaze.UNIT_TRANSFER:
                    //  譲渡
                    phazeName = "UnitMenuTransfer";
                    break;
                default:
                    break;
            }

            //  ユニットプレファブ生成
            _unitObjectManager.Initialize();

            //  指定のユニットの生成を待つ
            while( _unitObjectManager.isSetupCompleted == false ){
                yield return null;
            }

            //  何か通信している場合は止まる処理
            while ( NetworkManager.instance.IsRunning() )    { yield return null; }

            // Waits while an error dialog is registered, so the sub-screen is added only after it
            // is gone.
            while ( ErrorDlgManager.instance.IsRegisteredError() ) { yield return null; }

            //  ユニット関連の可視性を変更する
            _unitObjectManager.LayoutCommon.SetVisibility( true );

            // Backs up the current deck data right before the sub-screen is added.
            ComposeMgr.UnitComposeManager.Instance.BackupPrevDeckData();
            // AddComponent with a string adds the component type whose name matches phazeName.
            // FinishedScene later reaches it through GetComponent<UnitMenuBase>().
            this.gameObject.AddComponent( phazeName );

            AttractUserInput rug = AttractUserInput.Singleton;
            // Waits for the singleton's loading to stop before the header info is initialized.
            yield return StartCoroutine( rug.WaitStopLoading() );

            AttractUserInput.Singleton.InitHeaderInfo();
            // The unit menu, with the units the tutorial draw gave, is the new user's last tutorial step: the
            // tutorial ends here and the menu is released as outside it.
            if ( UserInfo.isTutorial ) {
                UserInfo.isTutorial = false;
                UserInfo.curTutorial = string.Empty;
                UserInfo.SendTutorialProgress( UserInfo.TUTORIAL_NEW_USER );
                Transform tabT = mainobj.transform.Find( "MainMenu_Menu_Tab" );
                if ( tabT ) tabT.collider.enabled = true;
                if ( backobj ) backobj.collider.enabled = true;
            }
            //  初期化時にガチャ召喚があった場合にブロックが外れない問題対応
            //  ヘッダー初期化が終わっていないとウィンドウが表示されないためここに
            if ( UserInfo.isTutorial == false ) {
                // MenuControl is looked up on mainobj itself here, while the earlier setup used
                // GetComponentInChildren. If the component is not found, InitializeEnd is skipped.
                MenuControl ctr = mainobj.GetComponent<MenuControl>();
                if ( ctr ) {
                    ctr.InitializeEnd();
                }
                UIToolCommon.ShopMoveEnavle( true );
            }

            yield break;
        }

        /// <summary>
        /// Error callback for the tutorial requests. Invalid and database errors set _netFailed and
        /// return true, and any other type returns false.
        /// </summary>
        bool NetConfirmMethod( string text, int type )
        {
            if( type == (int)NetworkManager.NETWORK_ERROR.INVALID ||
                type == (int)NetworkManager.NETWORK_ERROR.DATABASE ){
                _netFailed = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// シーン終了後に処理を行う場合
        /// </summary>
        /// <param name="callBackEvent"></param>
        public void FinishedScene( EventDelegate callBackEvent = null )
        {
            var unitUIObj = gameObject.GetComponent<UnitMenuBase>();
            // Forwards to the sub-screen component added in Initialize, passing the optional
            // callback and true.
            unitUIObj.FinishedScene( callBackEvent , true );
        }
    }
}
