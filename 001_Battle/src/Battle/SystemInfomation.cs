/*
 * Keeps one scene-wide component that owns the battle's user, unit, achievement and random-number
 * managers and forwards queries to them. CreateInstance or Awake registers the singleton, and
 * OnDisable clears it. The Start coroutine adds the managers one by one, waiting for each to
 * report initialized before adding the next. It cross-links the user and unit managers once both
 * are ready and sets the inherited initialized flag last. Callers should wait for that flag,
 * because the manager accessors stay null until Start reaches them. Static random and pause
 * helpers go through the static instance or global engine state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
	public class SystemInfomation : BattleBehaviour
	{
		const string OBJECT_NAME = "SystemInfomation";

		private static SystemInfomation m_cInstance = null;
		public static SystemInfomation Instance { get{ return( m_cInstance ); } }

		/// <summary>
		/// Creates only when no instance is registered; otherwise the passed GameObject is ignored
		/// and the existing instance is returned. On an active GameObject, AddComponent runs Awake,
		/// which registers the same component that is stored here.
		/// </summary>
		public static SystemInfomation CreateInstance( GameObject a_cGameObject = null )
		{
			if( m_cInstance == null ){
				GameObject cGameobject;
				if( a_cGameObject != null ){
					cGameobject = a_cGameObject;
				}else{
					cGameobject = new GameObject( OBJECT_NAME );
				}
				m_cInstance = cGameobject.AddComponent<SystemInfomation>();
			}
			return( m_cInstance );
		}
		//==============================
		//
		//==============================
		[SerializeField]
		private UserDataManager m_cUserDataManager = null;
		public UserDataManager userDataManager { get{ return( m_cUserDataManager ); } }
		[SerializeField]
		private UnitDataManager m_cUnitDataManager = null;
		public UnitDataManager unitDataManager { get{ return( m_cUnitDataManager ); } }
		[SerializeField]
		private AchievementManager m_cAchievementManager = null;
		public AchievementManager achievementManager { get{ return( m_cAchievementManager ); } }

		[SerializeField]
		private RandomNumberGenerator m_RandomNumberGenerator = null;
		public RandomNumberGenerator RandomNumberGenerator { get{ return( m_RandomNumberGenerator ); } }


		//==============================
		// IF
		//==============================
		void OnDisable()
		{
			// Clears the static slot only if it still points here, so a duplicate that destroys
			// itself cannot unregister the live instance.
			if( m_cInstance == this ){
				m_cInstance = null;
			}
		}

		void Awake ()
		{
			// A second instance destroys itself and leaves the component already registered in
			// place.
			if (m_cInstance != null && m_cInstance != this) {
				Destroy( this );
				return;
			}
			m_cInstance = this;
		}

		IEnumerator Start()
		{
			// Order matters: the unit manager is added only after the user manager is ready, and
			// the extra yields leave a frame between stages.
			m_cUserDataManager = gameObject.AddComponent<UserDataManager>();
			while( m_cUserDataManager.initialized == false )
			{
				yield return null;
			}

			yield return null;

			m_cUnitDataManager = gameObject.AddComponent<UnitDataManager>();
			while( m_cUnitDataManager.initialized == false )
			{
				yield return null;
			}
			yield return null;

			// The cross-links are set only after both managers report initialized, so neither
			// holds the other reference during its own initialization.
			m_cUnitDataManager.m_cUserDataManager = m_cUserDataManager;
			m_cUserDataManager.m_cUnitDataManager = m_cUnitDataManager;

			m_cAchievementManager = gameObject.AddComponent<AchievementManager>();
			while( m_cAchievementManager.initialized == false )
			{
				yield return null;
			}
			// CalculateRandom reads this field, so it needs Start to have reached this step.
			m_RandomNumberGenerator = gameObject.AddComponent<RandomNumberGenerator>();
            while( m_RandomNumberGenerator.initialized == false )
			{
				yield return null;
			}
			yield return null;

			// Set only after every manager above has reported initialized.
			initialized = true;
		}

		//==============================
		// INTERFACE
		//==============================
    	public bool IsCoopBattle()
    	{
        	// Reads the type from global battle setup data rather than from the managers, so it
        	// does not depend on Start having finished.
        	BattleDataInfo.BATTLE_TYPE_ENUM eType = BattleDataInfo.InitBattleDataInfo.GetInitBattleType();

			return( eType == BattleDataInfo.BATTLE_TYPE_ENUM.COOP_BATTELE );
    	}

		public bool RemoveUser( BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM a_eUserID )
		{
			// Only reads the user's removed flag; nothing is changed here.
			USER_DATA cData = m_cUserDataManager.GetData( a_eUserID );

			return( cData.m_bRemoved );
		}

		public USER_DATA GetUserData( int a_nUserID )
		{
			return( m_cUserDataManager.GetData( a_nUserID ) );
		}

		public USER_DATA GetUserData( BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM a_eUserID )
		{
			return( m_cUserDataManager.GetData( a_eUserID ) );
		}

		/// <summary>
		/// キャラクターIDからユーザデータを返す
		/// </summary>
		/// <returns>The user data from character identifier.</returns>
		/// <param name="a_nCharaId">A n chara identifier.</param>
		public USER_DATA GetUserDataFromCharacterId( int a_nCharaId )
		{
			return( m_cUserDataManager.GetDataFromCharacterId( a_nCharaId ) );
		}

		/// <summary>
		/// キャラクターIDからユーザデータを返す
		/// </summary>
		/// <param name="a_nCharaId">A n chara identifier.</param>
		public bool GetUserDataFromCharacterId( int a_nCharaId, ref USER_DATA a_sData )
		{
			return( m_cUserDataManager.GetDataFromCharacterId( a_nCharaId, ref a_sData ) );
		}

		public bool IsHaveActiveUnit( BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM a_eUser, int a_nCharaId )
		{
			USER_DATA sData = GetUserData( a_eUser );
			// Checks each unit slot of the user. A unit with no target reports character id 0, so
			// passing 0 matches any untargeted slot.
			foreach( BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM eUnit in sData.m_aUnitRegistId ){
				UNIT_DATA cUnitDt = m_cUnitDataManager.GetActiveUnitByUnitRegistId( eUnit );
				if( a_nCharaId == cUnitDt.characterId ){
					return( true );
				}
			}

			return( false );
		}

        public bool IsAliveHaveActiveUnits( BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM a_eUser )
        {
            USER_DATA sData = GetUserData( a_eUser );
            foreach (BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM eUnit in sData.m_aUnitRegistId)
            {
                UNIT_DATA cUnitDt = m_cUnitDataManager.GetActiveUnitByUnitRegistId( eUnit );
                // m_bAlive is false for units without a target, so only targeted, living units
                // count.
                if( cUnitDt.m_bAlive ){
                    return( true );
                }
            }

            return( false );
        }

        ///<summary>
        ///coop戦で未死亡のプレイヤーを集計する。
        ///</summary>
		///<returns>初期行動を取る順番に並べたPLayerRegistidの配列</returns>
        public int[] CaluculateCoopPlayerTurn()
        {
            List<int> aPlayerRegistId = new List<int>();

            //行動順取得
            List<BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM> aUserTurn = m_cUserDataManager.GetInitOrderList();
            // The result keeps the manager's initial order and drops players with no living unit;
            // an empty array means none are left.
            foreach (BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM eUser in aUserTurn)
            {
                // Goes through the static Instance rather than this; both are the same object once
                // Awake has registered it.
                if (SystemInfomation.Instance.IsAliveHaveActiveUnits(eUser) == true)
                {
                    aPlayerRegistId.Add((int)eUser);
                }
            }

            return aPlayerRegistId.ToArray();
        }

        public void RegisterTargetUnit( int a_nUnitIndex, ObjectBase a_cBase )
		{
			m_cUnitDataManager.RegisterTarget( a_nUnitIndex, a_cBase );
		}

		public UNIT_DATA[] ResetUnitData()
		{
			return( m_cUnitDataManager.ResetUnitData() );
		}

        public bool IsCanEntrySubUnits()
        {
            //サブユニットの参加が可能か否か
            return m_cUnitDataManager.IsCanEntrySubUnits();
        }

        public UNIT_DATA GetActiveUnit( BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM a_eUnitRegister )
		{
			return( m_cUnitDataManager.GetActiveUnit( a_eUnitRegister ) );
		}

		public UNIT_DATA GetActiveUnit( int a_nRegisterId )
		{
			return( m_cUnitDataManager.GetActiveUnit( a_nRegisterId ) );
		}

		public UNIT_DATA GetActiveUnitByUnitRegistId( BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM a_eUnitRegisterId )
		{
			return( m_cUnitDataManager.GetActiveUnitByUnitRegistId( a_eUnitRegisterId ) );
		}

		public ObjectBase.DATA[] GetAllUnitObjectBaseDataArray()
		{
			return( m_cUnitDataManager.GetAllUnitObjectBaseDataArray() );
		}


		public static int CalculateRandom( string a_sDebugName = "")
		{
			// Without a registered instance, every overload returns 0 instead of drawing a number,
			// both before registration and after OnDisable.
			if (m_cInstance == null) {
				return 0;
			}

			return( m_cInstance.m_RandomNumberGenerator.Random( a_sDebugName ) );
		}

		public static int CalculateRandom( int a_nMax, string a_sDebugName = "" )
		{
			if (m_cInstance == null) {
				return 0;
			}

			return( m_cInstance.m_RandomNumberGenerator.Random( a_nMax, a_sDebugName ) );
		}

		public static int CalculateRandom( int a_nMin, int a_nMax, string a_sDebugName = "" )
		{
			if (m_cInstance == null) {
				return 0;
			}

			return( m_cInstance.m_RandomNumberGenerator.Random( a_nMin, a_nMax, a_sDebugName ) );
		}

		/// <summary>
		/// ポーズの切り替え
		/// TimeScaleの切り替えによる間接切り替え
		/// </summary>
		public static void SetPause( bool a_bPause )
		{
			//音も
			brivovio.TBaudio.PauseSE( a_bPause );
			float fMulti;
			if( a_bPause ){
				fMulti = 0.0f;
			}else{
				// The unpaused speed is a float read from the adjustment table rather than 1, so
				// resuming restores that configured rate.
				fMulti = g_db.BattleAdjustmentParam.get_floatValue( 0 );
			}
			// A time scale of 0 makes scaled delta time zero, which stops time-driven updates;
			// sound effects were paused separately above.
			Time.timeScale = fMulti;
		}
	}
}
