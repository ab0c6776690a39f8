/*
 * Holds the setup data for one battle in static state: which unit occupies each slot, which
 * players take part and which units each controls, which player is the local one, the battle type,
 * random seed, mission, result and continue values, and the co-op turn order. It is filled in one
 * of two ways. The single-battle path reads six unit slots from the unit compose manager and
 * registers them for player 1 with a fresh seed. The co-op path rebuilds everything from a server
 * init message and then fires the load callback. Both start by re-creating the collections, so
 * setters called beforehand are discarded; battle code then reads the values through the getters
 * and checks.
 */
using BattleClient;
using BattleDataInfo;
using UnityEngine;

namespace BattleDataInfo
{
/// <summary>
/// バトル初期化クラス設定類のアクセサクラス
/// </summary>
public static class InitBattleDataInfo
{
    /// <summary>
    /// Matches the six entries that GetUnitDataUseStaticUnitData builds for a single battle: four
    /// main slots followed by two sub slots.
    /// </summary>
    public const int INIT_BATTLE_UNIT_REGIST_NUM = 6;
    /// <summary>
    /// Matches the four unit indexes (0 to 3) that LoadInitCoOpDataRPCData maps onto
    /// MAIN_BATTLE_UNIT_REGIST_ID_1 to _4.
    /// </summary>
    public const int INIT_COOP_BATTLE_UNIT_REGIST_NUM = 4;
    /// <summary>
    /// Matches the four player indexes that LoadInitCoOpDataRPCData maps onto
    /// BATTLE_PLAYER_REGIST_ID_1 to _4.
    /// </summary>
    public const int INIT_BATTLE_PLAYER_REGIST_NUM = 4;

	/// <summary>
	/// Initial data per unit slot. It is written only through SetInitBattleUnitData, whose
	/// Dictionary.Add throws if the same slot is registered twice before the next Initialize.
	/// </summary>
	private static System.Collections.Generic.Dictionary<BATTLE_UNIT_REGIST_ID_ENUM, InitBattleUnitClassData> m_initBattleUnitDataDict;

	/// <summary>
	/// Unit slots marked as friend units. The single-battle path adds only
	/// MAIN_BATTLE_UNIT_REGIST_ID_4 here, and only when slot 3 holds data; IsFriendUnit is a plain
	/// membership test on this list.
	/// </summary>
	private static System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM>								m_friendUnitRegistIdList;

    /// <summary>
    /// Initial data per player slot. IsLeaderUnit and GetInitBattlePlayerRegistIdList enumerate its
    /// keys, so its contents decide which players are checked.
    /// </summary>
    private static System.Collections.Generic.Dictionary<BATTLE_PLAYER_REGIST_ID_ENUM, InitBattlePlayerClassData> m_initBattlePlayerDataDict;

	/// <summary>
	/// Maps each unit slot to the player that initially controls it. Only the co-op loader fills
	/// it; after a single-battle setup it stays empty, so every control lookup returns NULL or an
	/// empty list.
	/// </summary>
	private static System.Collections.Generic.Dictionary<BATTLE_UNIT_REGIST_ID_ENUM, InitCoOpBattleDataPerInitBattleUnitClassData> m_coopBattleDataPerUnitDataDict;

    /// <summary>
    /// Per-player identity. In a single battle userRegistId is set to 0 and characterId is left at
    /// its default; in co-op all three fields come from the server message and the room info.
    /// </summary>
    public class PlayerClassData
    {
        public int characterId;			// キャラクターID
        public int userRegistId;        // ユーザー登録ID(サーバー上で割り振られた一意なユーザーID)
        public string userName;			// ユーザー名
    }

    /// <summary>
    /// Player entry that ties identity to a leader unit slot and to the list of unit slots the
    /// player initially controls.
    /// </summary>
    public class InitBattlePlayerClassData
    {
        public PlayerClassData playerClassData; // プレイヤー情報
        public BATTLE_UNIT_REGIST_ID_ENUM initLeaderBattleUnitRegistId; // 初期リーダーバトルユニットID(マルチプレイ時でも、ここではマルチ？を意味してよい)
        public System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> initBattleUnitRegistIdList; // 初期操作バトルユニットIDリスト(PVEでは0～3、マルチでは 0 を意味するが、初期化管理としては自分が操作するもののみ)
    }
 
	// PVE/PVPのみで扱う
    public class InitCoOpBattleDataPerInitBattleUnitClassData
    {
        public BATTLE_PLAYER_REGIST_ID_ENUM initControlBattlePlayerRegistId; // 初期操作しているプレイヤーの登録ID
    }

    /// <summary>
    /// This initializer value does not last. The static constructor calls Initialize, which sets
    /// the field to NULL, so until a setup path runs, GetMyInitBattlePlayerRegistId returns NULL.
    /// </summary>
    private static BATTLE_PLAYER_REGIST_ID_ENUM m_myInitBattlePlayerRegistId = BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_1;

	/// <summary>
	/// Set only by SetInitBattleType. Initialize and Reset leave it unchanged, so the type from the
	/// previous battle stays in place until a setup path sets it again.
	/// </summary>
	private static BATTLE_TYPE_ENUM					m_initBattleType;
    private static int								m_initRandamSeed = 0;
    private static int                              m_missionId = 0;
    private static int                              m_resultId              = 0;
    private static brivovio.TBaudio.Handle             m_resultBGMHandle;
    private static int                              m_continueKey           = 0;
    private static int                              m_continueDiamondCount  = 0;
    /// <summary>
    /// Kept in order of arrival. SetCoopPlayerTurnOrderList appends to it, and Initialize replaces
    /// it with an empty list.
    /// </summary>
    private static System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM>                m_CoopPlayerTurnOrderList   = null;

    /// <summary>
    /// 協力プレイでのデータ読み込み完了チェック用コールバック
    /// </summary>
    /// <param></param>
    public delegate void LoadCoopDataCallback();
    /// <summary>
    /// Starts as an empty delegate that no caller can remove. Invoking it at the end of
    /// LoadInitCoOpDataRPCData therefore never meets null, even when nothing is registered.
    /// </summary>
    private static LoadCoopDataCallback m_loadCoopCallback = () =>
    {
    };

    // 協力プレイでのデータ読み込み完了チェック用コールバック登録
    private static event LoadCoopDataCallback _loadCoopCallback
    {
        // The private event's accessors edit the same delegate field as
        // RegisterLoadCoopDataCallback and RemoveLoadCoopDataCallback, so both routes add to one
        // invocation list.
        add
        {
            m_loadCoopCallback += value;
        }
        remove
        {
            m_loadCoopCallback -= value;
        }
    }

    private static Battle.Mode mMode;
    /// <summary>
    /// Plain wrapper over mMode. SetInitBattleType writes SINGLE or MULTI here; any other battle
    /// type leaves the previous mode in place.
    /// </summary>
    public static Battle.Mode battleMode
    {
        get
        {
            return mMode;
        }
        set
        {
            mMode = value;
        }
    }

	/// <summary>
	/// Runs once, before the first use of the class. It creates empty collections so that the
	/// getters work before any setup, and it marks the battle type as NULL.
	/// </summary>
	static InitBattleDataInfo()
	{
		Initialize();

		// バトル種類
		m_initBattleType	= BATTLE_TYPE_ENUM.NULL;
	}

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
		// Every collection is replaced with a new empty instance rather than cleared, so lists
		// handed out earlier by reference are not emptied.
		m_initBattleUnitDataDict = new System.Collections.Generic.Dictionary<BATTLE_UNIT_REGIST_ID_ENUM, InitBattleUnitClassData>();
		m_friendUnitRegistIdList = new System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM>();

        m_initBattlePlayerDataDict = new System.Collections.Generic.Dictionary<BATTLE_PLAYER_REGIST_ID_ENUM, InitBattlePlayerClassData>();
        // Clearing the local player id means IsMyTurn and IsMultiHostPlayser are false until a
        // setup path sets it again.
        m_myInitBattlePlayerRegistId = BATTLE_PLAYER_REGIST_ID_ENUM.NULL;

		m_coopBattleDataPerUnitDataDict	= new System.Collections.Generic.Dictionary<BATTLE_UNIT_REGIST_ID_ENUM, InitCoOpBattleDataPerInitBattleUnitClassData>();

        m_CoopPlayerTurnOrderList = new System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM>();
    }

    /// <summary>
    /// リセット
    /// </summary>
    public static void Reset()
    {
        // The collections are set to null and then re-created at once by Initialize, so after
        // Reset returns they are empty, never null. The battle type, seed and other scalar values
        // are left unchanged.
        m_initBattleUnitDataDict = null;
        m_friendUnitRegistIdList = null;

        m_initBattlePlayerDataDict = null;
        m_myInitBattlePlayerRegistId = BATTLE_PLAYER_REGIST_ID_ENUM.NULL;

        m_coopBattleDataPerUnitDataDict = null;

        m_CoopPlayerTurnOrderList = null;

        Initialize();
    }

    /// <summary>
    /// 情報クリア
    /// </summary>
    public static void ResetInfomation()
    {
        // Clears only the scalar values. The collections, battle type, local player id and result
        // BGM handle keep their current contents.
        m_resultId              = 0;
        m_continueKey           = 0;
        m_continueDiamondCount  = 0;
        m_initRandamSeed        = 0;
        m_missionId             = 0;
    }

	/// <summary>
	/// BATTLE_UNIT_REGIST_ID_*_ENUMを触る情報を初期化
	/// </summary>
	/// <param name="missionId"></param>
	public static void InitializeAsSingleBattleUseUnitComposeManagerAndUnitDataInfo( int missionId)
	{
		// UnitComposeManagerが無いならば初期化しない
		if (null == ComposeMgr.UnitComposeManager.Instance)
		{
			return;
		}

		// ユニット情報を取得
		UnitDataInfo.UnitClassData[] unitClassDataArray = GetUnitDataUseStaticUnitData();

		// ここからは静的情報に対しての操作となる
		InitializeAsSingleBattleUseUnitClassData( unitClassDataArray, missionId);
	}

	/// <summary>
	/// Skips the compose-manager check and the array building, and passes the given array straight
	/// to the single-battle setup. That setup indexes slots 0 to 5, so the array needs at least six
	/// entries.
	/// </summary>
	public static void InitializeAsSingleUseDebugUnitData( UnitDataInfo.UnitClassData[] unitDataArray, int missionId)
	{
		InitializeAsSingleBattleUseUnitClassData( unitDataArray, missionId);
	}

	/// <summary>
	/// 静的ユニットデータから直接ユニットデータを取得する（ユニット構成マネージャーの情報から取得する形にすべきかもしれない。そうなると名前が変わりそうだ）
	/// </summary>
	/// <returns></returns>
	static private UnitDataInfo.UnitClassData[] GetUnitDataUseStaticUnitData()
	{
		// ユニットの登録番号を取得
		int charaRegistId0_main	= ComposeMgr.UnitComposeManager.Instance.GetRegist( 0);
		// Positions 0 to 5 of the compose manager are read in order, and their order decides the
		// slot each unit gets later: 0 to 3 become main slots 1 to 4, and 4 to 5 become sub slots
		// 1 to 2.
		int charaRegistId1_main	= ComposeMgr.UnitComposeManager.Instance.GetRegist( 1);
		int charaRegistId2_main	= ComposeMgr.UnitComposeManager.Instance.GetRegist( 2);
		int charaRegistId3_main	= ComposeMgr.UnitComposeManager.Instance.GetRegist( 3); // サポートのことだけど、登録IDはメイン側キャラだ
		int charaRegistId4_sub	= ComposeMgr.UnitComposeManager.Instance.GetRegist( 4);
		int charaRegistId5_sub	= ComposeMgr.UnitComposeManager.Instance.GetRegist( 5);

		// ユニットデータ取得
		UnitDataInfo.UnitClassData unitClassData_main1 = UnitDataInfo.GetUnitData( charaRegistId0_main);
		UnitDataInfo.UnitClassData unitClassData_main2 = UnitDataInfo.GetUnitData( charaRegistId1_main);
		UnitDataInfo.UnitClassData unitClassData_main3 = UnitDataInfo.GetUnitData( charaRegistId2_main);
		// Position 3 is looked up through the user's support data by character id, not through
		// UnitDataInfo. Whatever comes back, possibly null, goes into slot 3.
		UnitDataInfo.UnitClassData unitClassData_main4 = UserInfo.Instance.GetSupportUnitDataByCharacterId( charaRegistId3_main);	/* これは特殊で、サポートの取得はユニットコンポーズからは直接取れないんだ。ID的に一致している訳じゃないから。ここだけは他の共通管理構造に触
										れるかもしれない。CoOpBattleStateでもこの形式を活用するように変更しているので参照すると良いだろう*/
		UnitDataInfo.UnitClassData unitClassData_sub1 = UnitDataInfo.GetUnitData( charaRegistId4_sub);
		UnitDataInfo.UnitClassData unitClassData_sub2 = UnitDataInfo.GetUnitData( charaRegistId5_sub);

		// Array order must stay main1 to main4, then sub1 and sub2, because
		// InitializeAsSingleBattleUseUnitClassData reads it by fixed index.
		UnitDataInfo.UnitClassData[]	ret_unitClassDataArray = new UnitDataInfo.UnitClassData[] {
			unitClassData_main1,unitClassData_main2,unitClassData_main3,unitClassData_main4,unitClassData_sub1,unitClassData_sub2
		};
		return ret_unitClassDataArray;
	}

	/// <summary>
	/// ユニットクラスデータからシングルバトル用（一番シンプルな形で）情報を初期化する
	/// </summary>
	/// <param name="unitClassDataArray"></param>
	static void InitializeAsSingleBattleUseUnitClassData( UnitDataInfo.UnitClassData[] unitClassDataArray, int missionId)
	{
		// Reset and then Initialize clear every collection, so any unit, player or co-op entries
		// registered earlier are dropped before the new ones are added.
		UnitDataInfo.UnitClassData[] unitClassData = unitClassDataArray;

		// データ初期化
		BattleDataInfo.InitBattleDataInfo.Reset();
		BattleDataInfo.InitBattleDataInfo.Initialize();

		// ユニットの「初期」データを登録
		if (unitClassData[0] != null)
		{
			// A null slot is skipped, so the dictionary holds only the filled slots. For example,
			// entries at indexes 0, 1 and 4 register MAIN_1, MAIN_2 and SUB_1 only.
			SetInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_1, InitBattleUnitClassData.CreateData( unitClassData[0]));
		}
		if (unitClassData[1] != null)
		{
			SetInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_2, InitBattleUnitClassData.CreateData( unitClassData[1]));
		}
		if (unitClassData[2] != null)
		{
			SetInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_3, InitBattleUnitClassData.CreateData( unitClassData[2]));
		}
		if (unitClassData[3] != null)
		{
			SetInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_4, InitBattleUnitClassData.CreateData( unitClassData[3]));
			// Slot 3 is both registered as a unit and marked as a friend. It is also left out of
			// the player's initial control list below.
			BattleDataInfo.InitBattleDataInfo.SetFriendUnit( BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_4);
		}

		if (unitClassData[4] != null)
		{
			SetInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM.SUB_BATTLE_UNIT_REGIST_ID_1, InitBattleUnitClassData.CreateData( unitClassData[4]));
		}
		if (unitClassData[5] != null)
		{
			SetInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM.SUB_BATTLE_UNIT_REGIST_ID_2, InitBattleUnitClassData.CreateData( unitClassData[5]));
		}

		// プレイヤーのデータを初期化する
		InitBattleDataInfo.InitBattlePlayerClassData initBattlePlayerClassData	= new InitBattleDataInfo.InitBattlePlayerClassData();
		{
			// プレイヤー情報
			InitBattleDataInfo.PlayerClassData playerClassData	= new InitBattleDataInfo.PlayerClassData();
			{
				// In a single battle the player's registration id is fixed at 0. Only the name
				// comes from the user info.
				playerClassData.userRegistId	= 0;											// ユーザー登録ID
				playerClassData.userName		= UserInfo.Instance.GetUserName();
			}
			initBattlePlayerClassData.playerClassData	= playerClassData;

			// 初期リーダーバトルユニットID
			initBattlePlayerClassData.initLeaderBattleUnitRegistId	= BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_1;

			// 初期操作バトルユニットIDリストの初期化
			initBattlePlayerClassData.initBattleUnitRegistIdList	= new System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM>();
			// The control list repeats the null checks for indexes 0, 1, 2, 4 and 5 but not 3.
			// With all six filled it is [MAIN_1, MAIN_2, MAIN_3, SUB_1, SUB_2]. The leader is set
			// to MAIN_1 even when slot 0 was null.
			if (unitClassData[0] != null)
			{
				initBattlePlayerClassData.initBattleUnitRegistIdList.Add( BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_1);
			}
			if (unitClassData[1] != null)
			{
				initBattlePlayerClassData.initBattleUnitRegistIdList.Add( BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_2);
			}
			if (unitClassData[2] != null)
			{
				initBattlePlayerClassData.initBattleUnitRegistIdList.Add( BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_3);
			}
			if (unitClassData[4] != null)
			{
				initBattlePlayerClassData.initBattleUnitRegistIdList.Add( BATTLE_UNIT_REGIST_ID_ENUM.SUB_BATTLE_UNIT_REGIST_ID_1);
			}
			if (unitClassData[5] != null)
			{
				initBattlePlayerClassData.initBattleUnitRegistIdList.Add( BATTLE_UNIT_REGIST_ID_ENUM.SUB_BATTLE_UNIT_REGIST_ID_2);
			}
		}
		// The single-battle player is always registered as player 1 and recorded as the local
		// player. As a result, IsMultiHostPlayser also returns true in single battles.
		SetInitBattlePlayerData( BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_1, initBattlePlayerClassData);

		// 初期化時に扱っているプレイヤーのIDを保持
		SetMyInitBattlePlayerRegistId( BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_1);

		// バトル種類
		SetInitBattleType( BATTLE_TYPE_ENUM.SINGLE_BATTLE);

		// 乱数シード
		brivovio.TBrand r = new brivovio.TBrand();
		// A new generator instance supplies the seed for each single battle. The co-op path
		// instead takes the seed from the server message so that all clients share it.
		SetInitRandamSeed( r.Random());

		// ミッションID
		SetMissionId( missionId);
	}

	/// <summary>
	/// バトルユニットの初期情報を設定。
	/// </summary>
	public static void SetInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM battleUnitRegistId, InitBattleUnitClassData initBattleUnitClassData)
	{
		// Dictionary.Add throws ArgumentException if this slot already has data, so each slot can
		// be set only once between Initialize calls.
		m_initBattleUnitDataDict.Add( battleUnitRegistId, initBattleUnitClassData);
	}

	/// <summary>
	/// 所属感を入力
	/// </summary>
	/// <param name="battleUnitRegistId"></param>
	public static void SetFriendUnit( BATTLE_UNIT_REGIST_ID_ENUM battleUnitRegistId)
	{
		// Duplicates are not checked. Adding the same slot twice stores it twice, which
		// IsFriendUnit does not notice.
		m_friendUnitRegistIdList.Add( battleUnitRegistId);
	}

	/// <summary>
	/// バトルプレイヤーの初期情報を設定。
	/// </summary>
	/// <param name="battlePlayerRegistId"></param>
	/// <param name="initBattlePlayerClassData"></param>
	public static void SetInitBattlePlayerData( BATTLE_PLAYER_REGIST_ID_ENUM battlePlayerRegistId, InitBattlePlayerClassData initBattlePlayerClassData)
	{
		// Like the unit setter, this throws on a duplicate player slot until Initialize re-creates
		// the dictionary.
		m_initBattlePlayerDataDict.Add( battlePlayerRegistId, initBattlePlayerClassData);
	}

	/// <summary>
	/// バトル初期化情報として、自プレイヤーが登録したID
	/// </summary>
	/// <param name="battlePlayerRegistId"></param>
    public static void SetMyInitBattlePlayerRegistId( BATTLE_PLAYER_REGIST_ID_ENUM battlePlayerRegistId)
    {
        m_myInitBattlePlayerRegistId = battlePlayerRegistId;
    }

    /// <summary>
    /// 各ユニットの操作関係を設定
    /// </summary>
    /// <param name="unitRegistId"></param>
    /// <param name="classData"></param>
    public static void SetInitCoOpBattleData( BATTLE_UNIT_REGIST_ID_ENUM unitRegistId, InitCoOpBattleDataPerInitBattleUnitClassData classData)
    {
        // Throws on a duplicate unit slot. The co-op loader writes each of MAIN_1 to MAIN_4 at
        // most once per load.
        m_coopBattleDataPerUnitDataDict.Add(unitRegistId, classData);
    }
	/// <summary>
	/// バトルの種別を設定
	/// </summary>
	/// <param name="initBattleType"></param>
	public static void SetInitBattleType( BATTLE_TYPE_ENUM initBattleType)
	{
		m_initBattleType = initBattleType;

        // Only the two known battle types set battleMode. For NULL or any other value,
        // m_initBattleType changes but the mode keeps its earlier value.
        switch( m_initBattleType )
        {
        case BATTLE_TYPE_ENUM.SINGLE_BATTLE:
                battleMode = Battle.Mode.SINGLE;
                break;
            case BATTLE_TYPE_ENUM.COOP_BATTELE:
                battleMode = Battle.Mode.MULTI;
                break;
        }
    }
    
    /// <summary>
    /// バトルの初期化情報のランダムシードを設定
    /// </summary>
    public static void SetInitRandamSeed(int seed)
    {
        m_initRandamSeed = seed;
    }
    
    /// <summary>
    /// バトル初期化情報の、バトルなクエスト情報ID
    /// </summary>
    /// <param name="missionId"></param>
    public static void SetMissionId( int missionId)
    {
        m_missionId = missionId;
    }

    /// <summary>
    /// バトル初期化情報の、リザルトデータID
    /// </summary>
    /// <param name="resultId"></param>
    public static void SetResultId(int resultId)
    {
        m_resultId = resultId;
    }

    /// <summary>
    /// リザルトBGM再生ハンドル保持
    /// </summary>
    /// <param name="BGM"></param>
    public static void SetResultBGMHandle(brivovio.TBaudio.Handle BGM)
    {
        m_resultBGMHandle = BGM;
    }

    /// <summary>
    /// 継続キー設定
    /// </summary>
    /// <param name="continueKey"></param>
    public static void SetContinueKey(int continueKey)
    {
        m_continueKey = continueKey;
    }

    /// <summary>
    /// 継続ダイアモンド数設定
    /// </summary>
    /// <param name="count"></param>
    public static void SetContinueDiamond(int count)
    {
        m_continueDiamondCount = count;
    }

    /// <summary>
    /// 協力プレイのプレイヤー行動順リスト保持
    /// </summary>
    /// <param name="TurnOrderList"></param>
    public static void SetCoopPlayerTurnOrderList(System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM> TurnOrderList)
    {
        // The items are copied into the stored list, so later changes to the caller's list do not
        // affect it. A second call appends rather than replaces; for example, [2,1] and then [3]
        // give [2,1,3]. A null argument throws in the foreach.
        foreach (BATTLE_PLAYER_REGIST_ID_ENUM Regist_id in TurnOrderList)
        {
            m_CoopPlayerTurnOrderList.Add(Regist_id);
        }
    }

    /// <summary>
    /// バトルユニットの初期情報取得
    /// </summary>
	public static InitBattleUnitClassData GetInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM battleUnitRegistId)
	{
		InitBattleUnitClassData initBattleUnitClassData = null;
		// A missing slot gives null, not an exception. Callers must check the result before using
		// it.
		m_initBattleUnitDataDict.TryGetValue( battleUnitRegistId, out initBattleUnitClassData);
		return initBattleUnitClassData;
	}

	public static bool IsExistInitBattleUnitData( BATTLE_UNIT_REGIST_ID_ENUM battleUnitRegistId)
	{
		if ( m_initBattleUnitDataDict.ContainsKey(battleUnitRegistId) == true)
		{
			return true;
		}
		return false;
	}

	public static System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> GetInitBattleUnitRegistIdList()
	{
		// Returns a new list of the registered slots. Only slots present in the dictionary appear,
		// in dictionary enumeration order, and changing the list does not alter the stored data.
		System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> registIdList = new System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM>();
		foreach( BATTLE_UNIT_REGIST_ID_ENUM registId in m_initBattleUnitDataDict.Keys)
		{
			registIdList.Add( registId);
		}
		return registIdList;
	}

    /// <summary>
    /// バトルプレイヤーの初期情報取得
    /// </summary>
    public static InitBattlePlayerClassData GetInitBattlePlayerData( BATTLE_PLAYER_REGIST_ID_ENUM battlePlayerRegistId)
    {
        InitBattlePlayerClassData initBattlePlayerClassData = null;
        // Returns null for a player slot that was never registered. In co-op that means any index
        // at or beyond the player count sent by the server.
        m_initBattlePlayerDataDict.TryGetValue(battlePlayerRegistId, out initBattlePlayerClassData);
        return initBattlePlayerClassData;
    }

    /// <summary>
    /// バトルプレイヤー初期情報存在チェック
    /// </summary>
    public static bool IsExistInitBattlePlayerData(BATTLE_PLAYER_REGIST_ID_ENUM battlePlayerRegistId)
    {
        if (m_initBattlePlayerDataDict.ContainsKey(battlePlayerRegistId) == true)
        {
            return true;
        }
		return false;
	}

    /// <summary>
    /// プレイヤー登録ID一覧取得
    /// </summary>
    /// <returns></returns>
    public static System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM> GetInitBattlePlayerRegistIdList()
    {
        System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM> registIdList = new System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM>();
        foreach (BATTLE_PLAYER_REGIST_ID_ENUM registId in m_initBattlePlayerDataDict.Keys)
        {
            registIdList.Add(registId);
        }
        return registIdList;
    }

	/// <summary>
	/// 所属感チェック
	/// </summary>
	/// <param name="battleUnitRegistId"></param>
	/// <returns></returns>
	public static bool IsFriendUnit( BATTLE_UNIT_REGIST_ID_ENUM battleUnitRegistId)
	{
		if ( m_friendUnitRegistIdList.Contains( battleUnitRegistId))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// リーダー所属感チェック
	/// </summary>
	/// <param name="battleUnitRegistId"></param>
	/// <returns></returns>
	public static bool IsLeaderUnit( BATTLE_UNIT_REGIST_ID_ENUM battleUnitRegistId)
	{
		// Checks the leader of every registered player, not only the local one. The lookup cannot
		// return null because the ids come from the dictionary's own keys. With no players
		// registered the result is false.
		System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM> battlePlayerRegistIdList =GetInitBattlePlayerRegistIdList();
		foreach( BATTLE_PLAYER_REGIST_ID_ENUM battlePlayerRegistId in battlePlayerRegistIdList)
		{
			// プレイヤーデータ取得
			InitBattleDataInfo.InitBattlePlayerClassData initBattlePlayerClassData = GetInitBattlePlayerData( battlePlayerRegistId);

			// リーダーと一致するか
			if( battleUnitRegistId == initBattlePlayerClassData.initLeaderBattleUnitRegistId)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// バトル初期化情報として、自プレイヤーが登録したID
	/// </summary>
	/// <returns></returns>
    public static BATTLE_PLAYER_REGIST_ID_ENUM GetMyInitBattlePlayerRegistId()
    {
        return m_myInitBattlePlayerRegistId;
    }

    /// <summary>
    /// 自プレイヤーのターン判定
    /// </summary>
    public static bool IsMyTurn(int playerRegistId)
    {
       // Compares the int turn value with the enum's numeric value. While the local id is NULL
       // this is true only if the caller passes NULL's numeric value.
       return playerRegistId == (int)m_myInitBattlePlayerRegistId;
    }

    /// <summary>
    /// マルチ時のホスト権限プレイヤー判定
    /// </summary>
    public static bool IsMultiHostPlayser()
    {
        // True only when the local id is player 1: the first co-op player, and the fixed id of
        // every single battle.
        return m_myInitBattlePlayerRegistId == BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_1;
    }

	/// <summary>
	/// 各ユニットの操作関係を取得
	/// </summary>
	/// <param name="unitRegistId"></param>
	/// <returns></returns>
	private static InitCoOpBattleDataPerInitBattleUnitClassData GetInitCoOpBattleDataPerInitBattleUnitClassData( BATTLE_UNIT_REGIST_ID_ENUM unitRegistId)
	{
		InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData ret = null;
		// Gives null for a slot with no co-op entry, which GetInitControlBattlePlayerRegistId then
		// turns into NULL.
		m_coopBattleDataPerUnitDataDict.TryGetValue( unitRegistId, out ret);
		return ret;
	}

    /// <summary>
    /// ユニットごとに、操作しているプレイヤーIDを取得
    /// </summary>
    /// <returns></returns>
    public static BATTLE_PLAYER_REGIST_ID_ENUM GetInitControlBattlePlayerRegistId( BATTLE_UNIT_REGIST_ID_ENUM unitRegistId)
    {
        // For example, a single battle never fills the co-op dictionary, so every slot returns
        // BATTLE_PLAYER_REGIST_ID_ENUM.NULL.
        InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData data = GetInitCoOpBattleDataPerInitBattleUnitClassData( unitRegistId);
        if ( data != null)
        {
            return data.initControlBattlePlayerRegistId;
        }
        else
        {
            return BATTLE_PLAYER_REGIST_ID_ENUM.NULL;
        }
    }

    /// <summary>
    /// プレイヤーIDに対する操作しているユニットID一覧取得
    /// </summary>
    /// <param name="battlePlayerRegistId"></param>
    /// <returns></returns>
    public static System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> GetInitiControlBattleUnitRegistIdList( BATTLE_PLAYER_REGIST_ID_ENUM battlePlayerRegistId)
    {
        System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> list = new System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM>();
        // Scans every co-op entry and collects the unit slots whose controller equals the
        // argument. If player 2 controls MAIN_2 and MAIN_4, the result is those two slots in
        // dictionary enumeration order, or an empty list if none match.
        foreach (System.Collections.Generic.KeyValuePair<BATTLE_UNIT_REGIST_ID_ENUM, InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData> data in m_coopBattleDataPerUnitDataDict)
        {
            if ( battlePlayerRegistId == data.Value.initControlBattlePlayerRegistId)
            {
                list.Add(data.Key);
            }
        }
        return list;
    }

    /// <summary>
    /// バトル初期化情報として登録されたバトルの種別
    /// </summary>
    /// <returns></returns>
    public static BATTLE_TYPE_ENUM GetInitBattleType()
	{
		return m_initBattleType;
	}

    /// <summary>
    /// 協力プレイチェック
    /// </summary>
    /// <returns></returns>
    public static bool IsCoopBattle()
    {
        // Reads only the stored battle type, so it stays true after Initialize or Reset until a
        // setup path stores another type.
        return m_initBattleType == BATTLE_TYPE_ENUM.COOP_BATTELE;
    }

    /// <summary>
    /// バトル初期化情報の、乱数シード取得
    /// </summary>
    /// <returns></returns>
    public static int GetInitRandamSeed()
    {
        return m_initRandamSeed;
    }
    
    /// <summary>
    /// バトル初期化情報の、バトルなクエスト情報ID取得
    /// </summary>
    /// <returns></returns>
    public static int GetMissionId()
    {
        return m_missionId;
    }


    /// <summary>
    /// バトルリザルトデータ取得
    /// </summary>
    /// <returns> バトルリザルトデータ </returns>
    public static int GetResultId()
    {
        return m_resultId;
    }

    /// <summary>
    /// リザルトBGMハンドル取得
    /// </summary>
    /// <returns> リザルトBGMハンドル </returns>
    public static brivovio.TBaudio.Handle GetResultBGMHandle()
    {
        return m_resultBGMHandle;
    }

    /// <summary>
    /// 継続キー取得
    /// </summary>
    /// <returns></returns>
    public static int GetContinueKey()
    {
        return m_continueKey;
    }

    /// <summary>
    /// 継続ダイアモンド数取得
    /// </summary>
    /// <returns></returns>
    public static int GetContinueDiamondCount()
    {
        return m_continueDiamondCount;
    }

    /// <summary>
    /// 協力プレイのプレイヤー行動順リスト取得
    /// </summary>
    /// <returns></returns>
    public static System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM> GetCoopPlayerTurnOrderList()
    {
        // Returns a copy, so callers can reorder or consume it without changing the stored turn
        // order.
        System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM> KeyList =new System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM>();
        foreach (BATTLE_PLAYER_REGIST_ID_ENUM Regist_id in m_CoopPlayerTurnOrderList)
        {
            KeyList.Add(Regist_id);
        }
        return KeyList;
    }


    /// <summary>
    /// 協力プレイでのデータ読み込み完了チェック用コールバック登録
    /// </summary>
    /// <param></param>
    public static void RegisterLoadCoopDataCallback(LoadCoopDataCallback callbackFunc)
    {
        // The same delegate the private event edits. Registering the same method twice makes it
        // run twice when loading completes.
        m_loadCoopCallback += callbackFunc;
    }

    /// <summary>
    /// 協力プレイでのデータ読み込み完了チェック用コールバック登録解除
    /// </summary>
    /// <param></param>
    public static void RemoveLoadCoopDataCallback(LoadCoopDataCallback callbackFunc)
    {
        m_loadCoopCallback -= callbackFunc;
    }

    /// <summary>
    /// 協力プレイでの、サーバーから送られてきたデータ読み込み
    /// </summary>
    /// <param name="info"></param>
    public static void LoadInitCoOpDataRPCData( RPCMAIN.GAME_INIT_INFO info)
    {
        // 初期化
        Initialize();

        // Rebuilds all battle data from a server message. Because Initialize runs first, entries
        // registered earlier are discarded. The order matters: the co-op control map must be
        // loaded before the players, because each player's control list is derived from it. When
        // everything is set, the load callback fires, and CoopBattleAccess.Initialize runs after
        // it.
        RPCMAIN.GAME_INIT_INFO initGameInfo = new RPCMAIN.GAME_INIT_INFO(info);

        // Indexes 0 to 3 map to MAIN_1 to MAIN_4. Any index from 4 up falls into the empty else
        // branch and is ignored, so at most four units are registered however long the message
        // says the list is.
        for (int i = 0; i < (int)initGameInfo.initBattleUnitClassDataDict_len; i++)
        {
            // 同期化
            if (i == 0)
            {
                InitBattleUnitClassData initBattleUnitClassData = new InitBattleUnitClassData();

                // バトルユニット静的クラスベースデータ
                initBattleUnitClassData.battleUnitClassBaseData = new BattleUnitClassBaseData();
                initBattleUnitClassData.battleUnitClassBaseData.LoadRPCData(initGameInfo.initBattleUnitClassDataDict[i].battleUnitClassBaseData);

                // Skipping an invalid unit leaves its slot unregistered. Its co-op control entry
                // below is still added, so the two dictionaries can hold different sets of slots.
                if (initBattleUnitClassData.battleUnitClassBaseData.UnitId <= 0)
                {// キャラクターIDが無効（表記は0だが、実質は-1）
                    continue;
                }

                // Each index gets a fresh InitBattleUnitClassData with only
                // battleUnitClassBaseData loaded from the message.
                InitBattleDataInfo.SetInitBattleUnitData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_1, initBattleUnitClassData);
            }
            else if (i == 1)
            {
                InitBattleUnitClassData initBattleUnitClassData = new InitBattleUnitClassData();

                // バトルユニット静的クラスベースデータ
                initBattleUnitClassData.battleUnitClassBaseData = new BattleUnitClassBaseData();
                initBattleUnitClassData.battleUnitClassBaseData.LoadRPCData(initGameInfo.initBattleUnitClassDataDict[i].battleUnitClassBaseData);

                if (initBattleUnitClassData.battleUnitClassBaseData.UnitId <= 0)
                {// キャラクターIDが無効（表記は0だが、実質は-1）
                    continue;
                }

                InitBattleDataInfo.SetInitBattleUnitData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_2, initBattleUnitClassData);
            }
            else if (i == 2)
            {
                InitBattleUnitClassData initBattleUnitClassData = new InitBattleUnitClassData();

                // バトルユニット静的クラスベースデータ
                initBattleUnitClassData.battleUnitClassBaseData = new BattleUnitClassBaseData();
                initBattleUnitClassData.battleUnitClassBaseData.LoadRPCData(initGameInfo.initBattleUnitClassDataDict[i].battleUnitClassBaseData);

                if (initBattleUnitClassData.battleUnitClassBaseData.UnitId <= 0)
                {// キャラクターIDが無効（表記は0だが、実質は-1）
                    continue;
                }

                InitBattleDataInfo.SetInitBattleUnitData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_3, initBattleUnitClassData);
            }
            else if (i == 3)
            {
                InitBattleUnitClassData initBattleUnitClassData = new InitBattleUnitClassData();

                // バトルユニット静的クラスベースデータ
                initBattleUnitClassData.battleUnitClassBaseData = new BattleUnitClassBaseData();
                initBattleUnitClassData.battleUnitClassBaseData.LoadRPCData(initGameInfo.initBattleUnitClassDataDict[i].battleUnitClassBaseData);

                if (initBattleUnitClassData.battleUnitClassBaseData.UnitId <= 0)
                {// キャラクターIDが無効（表記は0だが、実質は-1）
                    continue;
                }

                InitBattleDataInfo.SetInitBattleUnitData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_4, initBattleUnitClassData);
            }
            else
			{
			}
        }

        // Uses the same index-to-slot mapping as the unit loop, so index 2 always describes
        // MAIN_3. As before, indexes from 4 up are ignored.
        for (int i = 0; i < (int)initGameInfo.initCoOpBattleDataPerInitBattleUnitClassDataDict_len; i++)
        {
            // 同期化
            if (i == 0)
            {
                InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData initCoOpBattleDataPerInitBattleUnitClassData = new InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData();
                // The player id is cast from the message's number without a range check, so it
                // keeps whatever numeric value the server sent.
                initCoOpBattleDataPerInitBattleUnitClassData.initControlBattlePlayerRegistId	= (BATTLE_PLAYER_REGIST_ID_ENUM)initGameInfo.initCoOpBattleDataPerInitBattleUnitClassDataDict[i].initControlBattlePlayerRegistId;
                InitBattleDataInfo.SetInitCoOpBattleData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_1, initCoOpBattleDataPerInitBattleUnitClassData);
            }
            else if (i == 1)
            {
                InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData initCoOpBattleDataPerInitBattleUnitClassData = new InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData();
                initCoOpBattleDataPerInitBattleUnitClassData.initControlBattlePlayerRegistId	= (BATTLE_PLAYER_REGIST_ID_ENUM)initGameInfo.initCoOpBattleDataPerInitBattleUnitClassDataDict[i].initControlBattlePlayerRegistId;
                InitBattleDataInfo.SetInitCoOpBattleData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_2, initCoOpBattleDataPerInitBattleUnitClassData);
            }
            else if (i == 2)
            {
                InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData initCoOpBattleDataPerInitBattleUnitClassData = new InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData();
                initCoOpBattleDataPerInitBattleUnitClassData.initControlBattlePlayerRegistId	= (BATTLE_PLAYER_REGIST_ID_ENUM)initGameInfo.initCoOpBattleDataPerInitBattleUnitClassDataDict[i].initControlBattlePlayerRegistId;
                InitBattleDataInfo.SetInitCoOpBattleData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_3, initCoOpBattleDataPerInitBattleUnitClassData);
            }
            else if (i == 3)
            {
                InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData initCoOpBattleDataPerInitBattleUnitClassData = new InitBattleDataInfo.InitCoOpBattleDataPerInitBattleUnitClassData();
                initCoOpBattleDataPerInitBattleUnitClassData.initControlBattlePlayerRegistId	= (BATTLE_PLAYER_REGIST_ID_ENUM)initGameInfo.initCoOpBattleDataPerInitBattleUnitClassDataDict[i].initControlBattlePlayerRegistId;
                InitBattleDataInfo.SetInitCoOpBattleData(BATTLE_UNIT_REGIST_ID_ENUM.MAIN_BATTLE_UNIT_REGIST_ID_4, initCoOpBattleDataPerInitBattleUnitClassData);
            }
            else
			{
			}
        }

        // Player index i becomes player slot i+1. Identity fields are copied from the message,
        // except the character id, which is taken from the room's player_infos at the same index;
        // that array must therefore have at least as many entries as this list.
        for (int i = 0; i < (int)initGameInfo.initBattlePlayerClassDataDict_len; i++)
        {
            // 同期化
            if (i == 0)
            {
                InitBattleDataInfo.InitBattlePlayerClassData initBattlePlayerClassData = new InitBattleDataInfo.InitBattlePlayerClassData();

                // プレイヤー情報
                initBattlePlayerClassData.playerClassData								= new InitBattleDataInfo.PlayerClassData();
                // The character id comes from the client's room info, not from the message, so the
                // room info must already hold this player before the load runs.
                initBattlePlayerClassData.playerClassData.characterId					= (int)Client.Instance.detailRoomInfo.player_infos[i].charaId;
                initBattlePlayerClassData.playerClassData.userRegistId					= initGameInfo.initBattlePlayerClassDataDict[i].playerClassData.userRegistId;
                initBattlePlayerClassData.playerClassData.userName						= initGameInfo.initBattlePlayerClassDataDict[i].playerClassData.userName;

                // 初期リーダーバトルユニットID
                initBattlePlayerClassData.initLeaderBattleUnitRegistId					= (BATTLE_UNIT_REGIST_ID_ENUM)initGameInfo.initBattlePlayerClassDataDict[i].initLeaderBattleUnitRegistId;

                // 初期操作バトルユニットIDリスト
                System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> initiControlBattleUnitRegistIdList = InitBattleDataInfo.GetInitiControlBattleUnitRegistIdList( BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_1);
                // The control list comes from the co-op map loaded above. For example, if units 1
                // and 3 are marked as controlled by player 1, this list is [MAIN_1, MAIN_3].
                initBattlePlayerClassData.initBattleUnitRegistIdList					= initiControlBattleUnitRegistIdList;

                InitBattleDataInfo.SetInitBattlePlayerData( BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_1, initBattlePlayerClassData);
            }
            else if (i == 1)
            {
                InitBattleDataInfo.InitBattlePlayerClassData initBattlePlayerClassData = new InitBattleDataInfo.InitBattlePlayerClassData();

                // プレイヤー情報
                initBattlePlayerClassData.playerClassData								= new InitBattleDataInfo.PlayerClassData();
                initBattlePlayerClassData.playerClassData.characterId					= (int)Client.Instance.detailRoomInfo.player_infos[i].charaId;
                initBattlePlayerClassData.playerClassData.userRegistId					= initGameInfo.initBattlePlayerClassDataDict[i].playerClassData.userRegistId;
                initBattlePlayerClassData.playerClassData.userName						= initGameInfo.initBattlePlayerClassDataDict[i].playerClassData.userName;

                // 初期リーダーバトルユニットID
                initBattlePlayerClassData.initLeaderBattleUnitRegistId					= (BATTLE_UNIT_REGIST_ID_ENUM)initGameInfo.initBattlePlayerClassDataDict[i].initLeaderBattleUnitRegistId;

                // 初期操作バトルユニットIDリスト
                System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> initiControlBattleUnitRegistIdList = InitBattleDataInfo.GetInitiControlBattleUnitRegistIdList(BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_2);
                initBattlePlayerClassData.initBattleUnitRegistIdList					= initiControlBattleUnitRegistIdList;

                InitBattleDataInfo.SetInitBattlePlayerData( BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_2, initBattlePlayerClassData);
            }
            else if (i == 2)
            {
                InitBattleDataInfo.InitBattlePlayerClassData initBattlePlayerClassData = new InitBattleDataInfo.InitBattlePlayerClassData();

                // プレイヤー情報
                initBattlePlayerClassData.playerClassData								= new InitBattleDataInfo.PlayerClassData();
                initBattlePlayerClassData.playerClassData.characterId					= (int)Client.Instance.detailRoomInfo.player_infos[i].charaId;
                initBattlePlayerClassData.playerClassData.userRegistId					= initGameInfo.initBattlePlayerClassDataDict[i].playerClassData.userRegistId;
                initBattlePlayerClassData.playerClassData.userName						= initGameInfo.initBattlePlayerClassDataDict[i].playerClassData.userName;

                // 初期リーダーバトルユニットID
                initBattlePlayerClassData.initLeaderBattleUnitRegistId					= (BATTLE_UNIT_REGIST_ID_ENUM)initGameInfo.initBattlePlayerClassDataDict[i].initLeaderBattleUnitRegistId;

                // 初期操作バトルユニットIDリスト
                System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> initiControlBattleUnitRegistIdList = InitBattleDataInfo.GetInitiControlBattleUnitRegistIdList(BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_3);
                initBattlePlayerClassData.initBattleUnitRegistIdList					= initiControlBattleUnitRegistIdList;

                InitBattleDataInfo.SetInitBattlePlayerData( BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_3, initBattlePlayerClassData);
            }
            else if (i == 3)
            {
                InitBattleDataInfo.InitBattlePlayerClassData initBattlePlayerClassData = new InitBattleDataInfo.InitBattlePlayerClassData();

                // プレイヤー情報
                initBattlePlayerClassData.playerClassData								= new InitBattleDataInfo.PlayerClassData();
                initBattlePlayerClassData.playerClassData.characterId					= (int)Client.Instance.detailRoomInfo.player_infos[i].charaId;
                initBattlePlayerClassData.playerClassData.userRegistId					= initGameInfo.initBattlePlayerClassDataDict[i].playerClassData.userRegistId;
                initBattlePlayerClassData.playerClassData.userName						= initGameInfo.initBattlePlayerClassDataDict[i].playerClassData.userName;

                // 初期リーダーバトルユニットID
                initBattlePlayerClassData.initLeaderBattleUnitRegistId					= (BATTLE_UNIT_REGIST_ID_ENUM)initGameInfo.initBattlePlayerClassDataDict[i].initLeaderBattleUnitRegistId;

                // 初期操作バトルユニットIDリスト
                System.Collections.Generic.List<BATTLE_UNIT_REGIST_ID_ENUM> initiControlBattleUnitRegistIdList = InitBattleDataInfo.GetInitiControlBattleUnitRegistIdList(BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_4);
                initBattlePlayerClassData.initBattleUnitRegistIdList					= initiControlBattleUnitRegistIdList;

                InitBattleDataInfo.SetInitBattlePlayerData( BATTLE_PLAYER_REGIST_ID_ENUM.BATTLE_PLAYER_REGIST_ID_4, initBattlePlayerClassData);
            }
            else
			{
			}
        }

        // Set after the dictionaries are filled. IsMyTurn and IsMultiHostPlayser both depend on
        // this value.
        InitBattleDataInfo.SetMyInitBattlePlayerRegistId(( BATTLE_PLAYER_REGIST_ID_ENUM) initGameInfo.myInitBattlePlayerRegistId);
        // Also switches battleMode to MULTI through the switch in SetInitBattleType.
        InitBattleDataInfo.SetInitBattleType( BATTLE_TYPE_ENUM.COOP_BATTELE);
        InitBattleDataInfo.SetInitRandamSeed(( int) initGameInfo.initRandamSeed);
        InitBattleDataInfo.SetMissionId( ( int)initGameInfo.missionId);

        System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM>	actionOrderList	= new System.Collections.Generic.List<BATTLE_PLAYER_REGIST_ID_ENUM>();
        // The turn order is rebuilt entry by entry in message order. Since Initialize emptied the
        // stored list, the append in SetCoopPlayerTurnOrderList here ends up replacing the old
        // order.
        for (int i = 0; i < ( int)initGameInfo.playerIdByActionOrder_len; i++)
        {
            actionOrderList.Add( ( BATTLE_PLAYER_REGIST_ID_ENUM)initGameInfo.playerIdByActionOrder[i]);
        }
        InitBattleDataInfo.SetCoopPlayerTurnOrderList( actionOrderList);

        InitBattleDataInfo.SetResultId((int)initGameInfo.resultDataUId);
        Debug.Log("notice : multi resultId" + (int)initGameInfo.resultDataUId);

        InitBattleDataInfo.SetContinueKey((int)initGameInfo.continueKey);

        // After this setter all fields are populated. The load callback then fires, so any
        // registered handler can read complete data before CoopBattleAccess.Initialize receives
        // the same message copy.
        InitBattleDataInfo.SetContinueDiamond((int)initGameInfo.continueDia);

        // 初期化完了通知
        m_loadCoopCallback();

        // バトル初期化時に入力が必要な部分の入力を行う
        CoopBattle.CoopBattleAccess.Initialize(initGameInfo);
    }
}
}
