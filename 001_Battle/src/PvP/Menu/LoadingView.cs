/*
 * Runs the loading screen shown before a PvP battle or replay. A single LoadingView lives on a
 * persistent GameObject that GetObject finds or creates. Start creates the UITool, and
 * LoadResource uses it to load fixed bundles and both sides' unit art. SetupObject then builds the
 * screen from one of those bundles, fills the left and right player panels and the reward panel,
 * and plays the frame-in animation. Remove or RemoveObject releases the bundles and destroys
 * everything.
 */
using System.Collections;
using app;
using Battle;
using Common;
using PvP.Menu.BattleLoadItem;
using UnityEngine;

namespace PvP.Menu {
	class LoadingView : MenuBase {
		private const string mViewName = "LoadingViewManage";

		private readonly static int[] RESOURCE_IDS = new[] {
			395,
			396,
			397,
			320
		};

		private readonly static FixedMessageData[] VS_MESSAGE_DATAS = new[] {
			new FixedMessageData( "Label_Alice", 490 ),
		};

		private UITool mTool = null;

		private GameObject     mLoadingObject;
		private PlayerInfoView mPlayerView;
		private PlayerInfoView mOpponentView;
		private RewardInfoView mRewardInfoView;
		private UILabel        mBattleFormat;

		/// <summary>
		/// Finds or creates the view by GameObject name. A newly created object is marked
		/// DontDestroyOnLoad so it survives scene loads, and the component is added if it is
		/// missing.
		/// </summary>
		public static LoadingView GetObject() {
			var loadingView = GameObject.Find( mViewName );
			if ( loadingView == null ) {
				loadingView = new GameObject( mViewName );
				Object.DontDestroyOnLoad( loadingView );
			}

			var menuview = loadingView.GetComponent<LoadingView>();
			if ( menuview == null ) {
				menuview = loadingView.AddComponent<LoadingView>();
			}

			return menuview;
		}

		/// <summary>
		/// When there is no view or mTool is not yet created, only the GameObject is destroyed.
		/// Otherwise Remove also releases the bundles and destroys the built screen.
		/// </summary>
		public static void RemoveObject() {
			var temp1 = GameObject.Find( mViewName );
			if ( temp1 != default(Object) ) {
				var view = temp1.GetComponent<LoadingView>();
				if ( view != null && view.mTool != null ) {
					view.Remove();
				}
				else {
					Object.Destroy( temp1 );
				}
			}
		}

		protected override IEnumerator Start() {
			mTool = new UITool();
			IsReady = true;
			yield break;
		}

		/// <summary>
		/// Waits for Start, loads the fixed resources one after another, then loads the player's
		/// leader unit and the opponent's main unit before setting _isLoaded.
		/// </summary>
		public override IEnumerator LoadResource() {
			while ( !IsReady ) {
				yield return null;
			}

			var manager       = DataManager.GetObject();
			var playerData    = manager.PlayerData;
			var opponentData  = manager.OpponentUserData;

			foreach ( var resId in RESOURCE_IDS ) {
				yield return StartCoroutine( LoadBundleResource( resId ) );
			}

			yield return StartCoroutine( LoadBundleResourceFromUnitId( playerData.LeaderUnitId ) );
			yield return StartCoroutine( LoadBundleResourceFromUnitId( opponentData.MainUnitId ) );

			_isLoaded = true;
		}

		protected override IEnumerator LoadBundleResource( int resourceID ) {
			return LoadBundleResource( mTool, resourceID );
		}

		private IEnumerator LoadBundleResourceFromUnitId( int unitId ) {
			return LoadBundleResourceFromUnitId( mTool, unitId );
		}

		public IEnumerator SetupObject( Mode mode ) {
			var manager        = DataManager.GetObject();
			var playerData     = manager.PlayerData;
			var leagueNowData  = manager.LeagueRecord.Now;
			var opponentData   = manager.OpponentUserData;

			// Waits for bundle 320, which is also the last entry of RESOURCE_IDS, unless the tool
			// reports an editor debug run.
			while ( !mTool.IsEditorDebug() && !mTool.IsLoaded( 320 ) ) {
				yield return null;
			}

			var parent = GameObject.Find( "2DUI/dlgPanel" );
			var obj = mTool.CreateObjectFromTable( 320 );
			obj.transform.parent = parent.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

			yield return null;

			GameObject rewardObject = null;
			GameObject infoObject   = null;
			GameObject charaObject  = null;

			infoObject = SearchObject( obj, "PlayerInfo_L" );
			// The left panel is always built as ATTACKER and the right as DEFENDER; only the data
			// put into them changes with mode.
			mPlayerView = PlayerInfoView.CreateComponent( infoObject, PlayerInfoView.Type.ATTACKER );

			while ( !mPlayerView.IsReady ) {
				yield return null;
			}

			charaObject = SearchObject( obj, "Chara_L" );

			// In PVP the player fills the left side. In a replay the player stays on the left when
			// ReplayData.IsAttacker is true; otherwise the opponent is shown on the left and the
			// player on the right. Any other mode leaves the panels unfilled.
			switch ( mode ) {
				case Mode.PVP:
					mPlayerView.SetupPlayerData( playerData.UserName, leagueNowData.AttackCount, leagueNowData.AttackWin, playerData.Trophy );
					SetupUnitStandSprite( mTool, charaObject, playerData.LeaderUnitId );
					break;

				case Mode.PVP_REPLAY:
					if ( DataManager.GetObject().ReplayData.IsAttacker ) {
						mPlayerView.SetupPlayerData( playerData.UserName, leagueNowData.AttackCount, leagueNowData.AttackWin, playerData.Trophy );
						SetupUnitStandSprite( mTool, charaObject, playerData.LeaderUnitId );
					}
					else {
						mPlayerView.SetupPlayerData( opponentData.Name, opponentData.DefenseCount, opponentData.DefenseWin, opponentData.Trophy );
						SetupUnitStandSprite( mTool, charaObject, opponentData.MainUnitId );
					}

					break;
			}

			infoObject = SearchObject( obj, "PlayerInfo_R" );
			mOpponentView = PlayerInfoView.CreateComponent( infoObject, PlayerInfoView.Type.DEFENDER );

			while ( !mOpponentView.IsReady ) {
				yield return null;
			}

			charaObject = SearchObject( obj, "Chara_R" );

			switch ( mode ) {
				case Mode.PVP:
					mOpponentView.SetupPlayerData( opponentData.Name, opponentData.DefenseCount, opponentData.DefenseWin, opponentData.Trophy );
					SetupUnitStandSprite( mTool, charaObject, opponentData.MainUnitId );
					break;

				case Mode.PVP_REPLAY:
					if ( DataManager.GetObject().ReplayData.IsAttacker ) {
						mOpponentView.SetupPlayerData( opponentData.Name, opponentData.DefenseCount, opponentData.DefenseWin, opponentData.Trophy );
						SetupUnitStandSprite( mTool, charaObject, opponentData.MainUnitId );
					}
					else {
						mOpponentView.SetupPlayerData( playerData.UserName, leagueNowData.AttackCount, leagueNowData.AttackWin, playerData.Trophy );
						SetupUnitStandSprite( mTool, charaObject, playerData.LeaderUnitId );
					}

					break;
			}

			rewardObject = SearchObject( obj, "RewardInfo" );
			mRewardInfoView = RewardInfoView.CreateComponent( rewardObject );

			while ( !mRewardInfoView.IsReady ) {
				yield return null;
			}

			mRewardInfoView.SetupWinningTrophyCount( opponentData.WinTrophyNum );

			// The reward panel is filled in every mode but shown only in PVP.
			rewardObject.SetActive( mode == Mode.PVP );

			var workID = manager.EventInfo.classId;
			SetupClassInfo( obj, workID );
			SetupFixedMessageArray( obj, VS_MESSAGE_DATAS );
			AttachFont( obj );

			mLoadingObject = obj;
			// Registers the built screen for tweening and waits one frame before the frame-in
			// animation starts.
			_tweenController = gameObject.AddComponent<TweenController>();
			_tweenController.RegisterTweenAnimations( obj, 1 );

			yield return null;

			StartFrameIn( () => { } );
		}

		private void SetupClassInfo( GameObject gameObject, int workId ) {
			var temp1 = SearchObject( gameObject, "Label_Class" );
			var component = temp1.GetComponent<UILabel>();
			component.text = g_db.PvPClassParam.get_className( workId );

			temp1 = SearchObject( gameObject, "Icon_League" );
			var component1 = temp1.GetComponent<UISprite>();
			component1.spriteName = g_db.PvPClassParam.get_iconSpriteName( workId );
		}

		public override void StartFrameIn( System.Action postCallback ) {
			base.StartFrameIn( postCallback );
		}

		public override void StartFrameOut( System.Action postCallback ) {
			base.StartFrameOut( postCallback );
		}

		/// <summary>
		/// Holds until a left mouse click, then starts the frame-out animation with the given
		/// callback.
		/// </summary>
		private IEnumerator DebugFrameOut( System.Action postCallback ) {
			while ( !Input.GetMouseButtonDown( 0 ) ) {
				yield return null;
			}

			StartFrameOut( postCallback );
		}

		/// <summary>
		/// Releases every bundle loaded through mTool, then destroys the built screen and this
		/// object, so Start must have run first.
		/// </summary>
		public void Remove() {
			mTool.BundleAllRelease();
			Object.Destroy( mLoadingObject );
			Object.Destroy( gameObject );
		}

		protected override void Update() {
			// Ticks the tool each frame once Start has created it.
			if ( mTool != null ) {
				mTool.OnUpdate();
			}
		}

		class RewardInfoView : BaseUIComponent {
			private GameObject mGameObject;

			public RewardInfoView() { }

			private readonly static FixedMessageData[] FIXED_MESSAGE_DATAS = new[] {
				new FixedMessageData( "Label_Win", 467 ),
			};

			/// <summary>
			/// Start looks up the trophy label and then sets IsReady; before that,
			/// SetupWinningTrophyCount finds no label and does nothing.
			/// </summary>
			public static RewardInfoView CreateComponent( GameObject gameObject ) {
				return gameObject.AddComponent<RewardInfoView>();
			}

			protected override IEnumerator Start() {
				mGameObject = SearchObject( gameObject, "Label_Num_GetTrophy" );

				SetupFixedMessageArray( FIXED_MESSAGE_DATAS );

				IsReady = true;
				yield break;
			}

			/// <summary>
			/// Formats the table message with value as its first argument, and does nothing when
			/// the label object or its UILabel is missing.
			/// </summary>
			public void SetupWinningTrophyCount( int value ) {
				if ( mGameObject != default(GameObject) ) {
					var component = mGameObject.GetComponent<UILabel>();
					if ( component != default(UILabel) ) {
						var temp = g_db.UIMessageTable.get_message( 565 );
						component.text = string.Format( temp, value );
					}
				}
			}
		}
	}
}
