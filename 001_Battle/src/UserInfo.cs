using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's own data for the session, resident. CreateInstance makes it and starts the
/// download of main/character/get_user_info; bDownloadEnd turns true when the reply has been
/// stored (a failed request shows the network error dialog and is sent again from it).
/// </summary>
public class UserInfo : TBsingletonMonoBehaviour<UserInfo>
{
	// ---- USER_DATA: the user fields of the get_user_info reply (REM_DATA_user_info fills them).
	public class USER_DATA
	{
		public int character_id;
		public string name;
		public int rank;
		public int exp;
		public int action_point;		// "ap"
		public int money;
		public int elixir;
		public int diamond_piece;		// "diamond"
		public int primary_deck;
		public int friend_pt;
		public int max_unit;
		public int total_login_day;
		public int update_ap_time;
		public string external_id_iv;
		public string external_id_cipher;
	}
	// ---- end of USER_DATA

	public bool bDownloadEnd = false;

	private USER_DATA _userData = new USER_DATA();
	private REM_DATA_unit_list _unitList;
	private REM_DATA_deck_data _deckData;
	private Dictionary<int, REM_STRUCT_other_user> _supportData = new Dictionary<int, REM_STRUCT_other_user>();
	private List<int> _dropUnitList = new List<int>();

	public static UserInfo CreateInstance()
	{
		if (TBsingletonMonoBehaviour<UserInfo>.ConfirmInstance() != null)
		{
			return TBsingletonMonoBehaviour<UserInfo>.ConfirmInstance();
		}
		GameObject obj = new GameObject("UserInfo");
		Object.DontDestroyOnLoad(obj);
		UserInfo info = obj.AddComponent<UserInfo>();
		TBsingletonMonoBehaviour<UserInfo>.FindInstance();
		info.bDownloadEnd = false;
		NetworkManager.instance.RegisterClient(new NHandleGetUserInfo(info));
		NetworkManager.instance.StartRequest();
		return info;
	}

	// Marks the data as ready for the screens once the bring-up has finished loading assets.
	public void SetupInitialData()
	{
		_dropUnitList.Clear();
		initialized = true;
	}

	public void SetUserData(USER_DATA data)
	{
		if (data != null)
		{
			_userData = data;
		}
	}

	public int GetRank() { return _userData.rank; }
	public string GetUserName() { return _userData.name; }
	public int GetEx() { return _userData.exp; }
	public int GetMoney() { return _userData.money; }
	public int GetElixir() { return _userData.elixir; }
	public int GetDiamond() { return _userData.diamond_piece; }
	public int GetAp() { return _userData.action_point; }
	public int GetApMax() { return g_db.UserParam.get_apMax(_userData.rank); }

	// Null when no support unit has been registered under register_id.
	public REM_STRUCT_other_user GetSupportData(int register_id)
	{
		REM_STRUCT_other_user data;
		return _supportData.TryGetValue(register_id, out data) ? data : null;
	}

	// Units defeated and dropped in the current battle, as a JSON array of unit ids (null when none).
	public JsonData ExportKillingList()
	{
		if (_dropUnitList.Count == 0)
		{
			return null;
		}
		JsonData list = new JsonData();
		list.SetJsonType(JsonType.Array);
		foreach (int id in _dropUnitList)
		{
			list.Add(id);
		}
		return list;
	}

	public void AddDropUnitData(int unit_id)
	{
		_dropUnitList.Add(unit_id);
	}

	private void Store(REM_RENLANO_Base rcv)
	{
		_unitList = rcv.unit_list;
		_deckData = rcv.deck_data;
		UpdateUnitList();
		UpdateDeckData();	// the platoons (UnitComposeManager) are the decks from the login on
	}

	/// <summary>
	/// main/character/get_user_info: stores user, units and decks, then ends the download.
	/// </summary>
	private class NHandleGetUserInfo : NetworkManager.Handler
	{
		UserInfo _owner;

		public NHandleGetUserInfo(UserInfo owner)
		{
			_owner = owner;
			client = new WWWClient(owner, "main/character/get_user_info");
			RQM_RENLANO_main_character_getuserinfo req = new RQM_RENLANO_main_character_getuserinfo();
			req.setRequestData(ref client);
			method = new NetworkManager.Method(this.ResponceMethod);
			failed = new NetworkManager.FailedMethod(this.FailedMethod);
		}

		private REM_RENLANO_Base ResponceMethod(string responceData)
		{
			REM_RENLANO_main_character_getuserinfo rcv = new REM_RENLANO_main_character_getuserinfo();
			rcv.Init(responceData);
			if (rcv.isProcessSuccess())
			{
				_owner.Store(rcv);
			}
			_owner.bDownloadEnd = true;
			return rcv;
		}

		// No reply: the network error dialog, whose OK sends the request again (the bring-up waits for the user).
		private void FailedMethod()
		{
			ErrorDlgManager.instance.SetError( string.Empty, 1, 2, button =>
			{
				NetworkManager.instance.RegisterClient(new NHandleGetUserInfo(_owner));
				NetworkManager.instance.StartRequest();
			}, 0 );
		}
	}

	// ---- tutorials: main/character/tutorial_progress tells the server that a tutorial has ended. The id is the
	// tutorial's task type in OutgameTutorialParam (8 evolution, 10 stage select, 11 matching top), or
	// TUTORIAL_NEW_USER for the new user's (name entry, tutorial gacha, unit menu).
	public const int TUTORIAL_NEW_USER = 1;

	public static void SendTutorialProgress(int tutorialId)
	{
		NetworkManager.instance.RegisterClient(new NHandleTutorialProgress(Instance, tutorialId));
		NetworkManager.instance.StartRequest();
	}

	private class NHandleTutorialProgress : NetworkManager.Handler
	{
		public NHandleTutorialProgress(UserInfo owner, int tutorialId)
		{
			client = new WWWClient(owner, "main/character/tutorial_progress");
			RQM_RENLANO_main_character_tutorial_progress req = new RQM_RENLANO_main_character_tutorial_progress();
			req.tutorial_progress.setTutorialId(tutorialId);
			req.setRequestData(ref client);
			method = new NetworkManager.Method(this.ResponceMethod);
		}

		private REM_RENLANO_Base ResponceMethod(string responceData)
		{
			REM_RENLANO_main_character_tutorial_progress rcv = new REM_RENLANO_main_character_tutorial_progress();
			rcv.Init(responceData);
			return rcv;
		}
	}
	// ---- end of tutorials

	// ---- unit menu (UNITMENU): decks, unit list, directory, evolution medals, tutorial flags.
	public const int DECK_UNIT_MAX = 5;

	// One deck: the unique unit ids of its slots (0 = empty).
	public class DECK_DATA
	{
		public int[] unitIdArray = new int[DECK_UNIT_MAX];
	}

	public static bool isTutorial = false;
	public static string curTutorial = string.Empty;
	// My page counts (main/extension/get_mypage_info): friend requests, unreceived presents, quests ready to receive.
	public static int _FriendRequestNum = 0;
	public static int _presentCount = 0;
	public static int _questCount = 0;
	public bool _netFailed = false;
	private Dictionary<int, int> _evoMedals = new Dictionary<int, int>();
	private List<REM_STRUCT_directory> _directory = new List<REM_STRUCT_directory>();

	// Zero-based number of the deck used in battle (the server counts from 1).
	public int GetPrimaryDeck() { return _userData.primary_deck - 1; }
	public void SetPrimaryDeck(int deckNo) { _userData.primary_deck = deckNo + 1; }
	public USER_DATA GetUserData() { return _userData; }
	public Dictionary<int, int> GetevoMedalsHashtable() { return _evoMedals; }

	// deckNo counts from 1; a deck the server did not send is empty.
	public DECK_DATA GetDeckData(int deckNo)
	{
		DECK_DATA deck = new DECK_DATA();
		List<int> ids = _deckData != null ? _deckData.getDeckData(deckNo) : null;
		for (int i = 0; ids != null && i < ids.Count && i < DECK_UNIT_MAX; i++)
		{
			deck.unitIdArray[i] = ids[i];
		}
		return deck;
	}

	// Replaces a deck's unique unit ids (what set_deck_data sends); decks the server did not send stay absent.
	public void SetDeckData(int deckNo, int[] uniqueIds)
	{
		List<int> ids = _deckData != null ? _deckData.getDeckData(deckNo) : null;
		if (ids != null)
		{
			ids.Clear();
			ids.AddRange(uniqueIds);
		}
	}

	// The leader of the support player with this id, as a unit.
	public UnitDataInfo.UnitClassData GetSupportUnitDataByCharacterId(int register_id)
	{
		REM_STRUCT_other_user data = GetSupportData(register_id);
		return data != null ? data.LeaderData() : null;
	}

	// Copies the last received unit list into the unit table the screens read.
	public void UpdateUnitList()
	{
		if (_unitList == null)
		{
			return;
		}
		UnitDataInfo.AllClearList();
		foreach (UnitDataInfo.UnitClassData unit in _unitList.getList())
		{
			UnitDataInfo.SetUnitDataList(unit);
		}
	}

	// Copies the received decks into the formation manager (unique ids as reg ids, master ids as unit ids).
	public void UpdateDeckData()
	{
		ComposeMgr.UnitComposeManager mgr = ComposeMgr.UnitComposeManager.CreateInstance();
		int[] slots = { 0, 1, 2, 4, 5 };
		for (int d = 0; d < ComposeMgr.UnitComposeManager.PLATOON_MAX; d++)
		{
			ComposeMgr.UnitComposeManager.PLATOON_DATA p = new ComposeMgr.UnitComposeManager.PLATOON_DATA();
			p.unitIdArray = new int[ComposeMgr.UnitComposeManager.UNIT_MAX];
			p.regIdArray = new int[ComposeMgr.UnitComposeManager.UNIT_MAX];
			int[] ids = GetDeckData(d + 1).unitIdArray;
			for (int i = 0; i < DECK_UNIT_MAX; i++)
			{
				UnitDataInfo.UnitClassData unit = ids[i] != 0 ? UnitDataInfo.GetUnitData(ids[i]) : null;
				p.regIdArray[slots[i]] = ids[i];
				p.unitIdArray[slots[i]] = unit != null ? unit.UnitId : 0;
			}
			mgr.SetPlatoonData(d, p);
		}
		mgr.SetPlatoonNo(GetPrimaryDeck());
	}

	// The reverse of UpdateDeckData: the edited platoons become the decks that set_deck_data sends.
	public void SetDeckDataFromPlatoons()
	{
		ComposeMgr.UnitComposeManager mgr = ComposeMgr.UnitComposeManager.Instance;
		int[] slots = { 0, 1, 2, 4, 5 };
		for (int d = 0; d < ComposeMgr.UnitComposeManager.PLATOON_MAX; d++)
		{
			ComposeMgr.UnitComposeManager.PLATOON_DATA p = mgr.GetPlatoonData(d);
			int[] ids = new int[DECK_UNIT_MAX];
			for (int i = 0; i < DECK_UNIT_MAX; i++)
			{
				ids[i] = p.regIdArray[slots[i]];
			}
			SetDeckData(d + 1, ids);
		}
		SetPrimaryDeck(mgr.currentPlatoonNumber);
	}

	public void RequestUnitList(NetworkManager.ConfirmNetworkErrorMethod confirm = null) { Request("main/unit/get_unit_list", confirm); }
	public void RequestDeckData(NetworkManager.ConfirmNetworkErrorMethod confirm = null) { Request("main/unit/get_deck_data", confirm); }
	public void RequestUserData(NetworkManager.ConfirmNetworkErrorMethod confirm = null) { Request("main/character/get_user_info", confirm); }
	public void RequestDirectory(NetworkManager.ConfirmNetworkErrorMethod confirm = null) { Request("main/unit/get_directory", confirm); }
	public void RequestEvoMaterial(NetworkManager.ConfirmNetworkErrorMethod confirm = null) { Request("main/character/get_evo_material", confirm); }

	void Request(string path, NetworkManager.ConfirmNetworkErrorMethod confirm)
	{
		_netFailed = false;
		NetworkManager.instance.RegisterClient(new NHandleUnitMenu(this, path, confirm));
	}

	// Stores what a unit-menu reply carries: units (into the unit table), decks, medals, directory (NetworkManager
	// keeps its user fields).
	public void StoreUnitMenuReply(REM_RENLANO_Base rcv, JsonData data)
	{
		if (rcv.unit_list != null)
		{
			_unitList = rcv.unit_list;
			UpdateUnitList();
		}
		if (rcv.deck_data != null)
		{
			_deckData = rcv.deck_data;
		}
		if (rcv.evo_material != null)
		{
			_evoMedals = rcv.evo_material.h_evo;
		}
		if (REM_RENLANO_Base.JsonDataContainsKey(data, "directory"))
		{
			SetupDirectory(new REM_DATA_DIRECTORY(data["directory"]));
		}
	}

	public void SetupDirectory(REM_DATA_DIRECTORY dir) { _directory = dir.GetDirectoryList(); }
	public List<REM_STRUCT_directory> GetDirectory() { return _directory; }
	// Directory numbers are the unit ids (entry "directory_id").
	public REM_STRUCT_directory GetDirectoryData(int directoryNo) { return _directory.Find(d => d.directory_id == directoryNo); }
	public int GetDirectoryNo(int unitId) { return unitId; }
	public int GetDirectoryUnitId(int directoryNo) { return directoryNo; }
	// 0 unknown, 1 seen, 2 owned.
	public int GetDirectoryOpenStateFromUnitId(int unitId)
	{
		REM_STRUCT_directory d = GetDirectoryData(GetDirectoryNo(unitId));
		return d != null ? d.open_state : 0;
	}

	// A unit-menu read request (unit list, decks, user, directory, medals); the reply is stored as it comes.
	private class NHandleUnitMenu : NetworkManager.Handler
	{
		UserInfo _owner;

		public NHandleUnitMenu(UserInfo owner, string path, NetworkManager.ConfirmNetworkErrorMethod confirm)
		{
			_owner = owner;
			client = new WWWClient(owner, path);
			new RQM_RENLANO_Base().setRequestData(ref client);
			method = new NetworkManager.Method(this.ResponceMethod);
			failed = new NetworkManager.FailedMethod(() => _owner._netFailed = true);
			confirmErrorMethod = confirm;
		}

		private REM_RENLANO_Base ResponceMethod(string responceData)
		{
			JsonData json = JsonMapper.ToObject(responceData);
			REM_RENLANO_Base rcv = new REM_RENLANO_Base();
			rcv.Init(json);
			if (rcv.isProcessSuccess())
			{
				_owner.StoreUnitMenuReply(rcv, json["data"]);
			}
			return rcv;
		}
	}
	// ---- end of unit menu

	// ---- stage select (STAGE): the stage and support lists the last get_stage_list / get_support_list replies held.
	public static bool isAttractMode = false;
	// Bit 1: the multiplayer start tutorial of the stage select was shown.
	public static int tutorial_state = 0;
	private List<REM_STRUCT_stage_data> _recvStageList = new List<REM_STRUCT_stage_data>();
	private List<REM_STRUCT_other_user> _recvSupportList = new List<REM_STRUCT_other_user>();

	public List<REM_STRUCT_stage_data> GetRecvStageList() { return _recvStageList; }
	public void SetRecvStageList(List<REM_STRUCT_stage_data> list) { _recvStageList = list; }
	public List<REM_STRUCT_other_user> GetRecvSupportList() { return _recvSupportList; }

	// The support players, also kept by character id for GetSupportData.
	public void SetRecvSupportList(List<REM_STRUCT_other_user> list)
	{
		_recvSupportList = list;
		foreach (REM_STRUCT_other_user user in list)
		{
			_supportData[user.character_id] = user;
		}
	}
	// ---- end of stage select

	// ---- battle (BATTLEPLAY): the running battle's record that the result screen reads.
	public int battleClearedWaves;
	public int battleMaxDamage;
	// While set (a network wait or a dialog), the battle HUD ignores the back key.
	public static bool IsInputBlocked;

	// A wave of the running battle was cleared (or jumped over).
	public void WaveClear() { battleClearedWaves++; }

	// The largest damage of one turn so far.
	public void SetMaxDamage(int damage) { if (damage > battleMaxDamage) battleMaxDamage = damage; }
	// ---- end of battle

	// ---- battle pause menu (BATTLECLOSE; MenuDlg001): what this battle has dropped so far.
	// Evolution items: no battle code of this version drops one, so every count is 0.
	public int GetDropEvol(int itemId) { return 0; }
	// Units dropped (AddDropUnitData) by slot tier 0-2 (low, middle, high) = UnitParam rarity 3, 4, 5.
	public int GetDropRarityUnitNum(int tier)
	{
		int n = 0;
		foreach (int id in _dropUnitList) if (id > 0 && id < g_db.UnitParam.GetSize() && g_db.UnitParam.get_rarity(id) == tier + 3) n++;
		return n;
	}

	// ---- friend request count (main/friend/get_applied_friend_count; also set by MyPage_net)

	public int Get_FriendRequestCount() { return _FriendRequestNum; }

	public void RequestFriendReqCount(System.Action<NetworkManager.ResultData> failed)
	{
		NetworkManager.instance.RegisterClient(new NHandleFriendReqCount(this, failed));
	}

	private class NHandleFriendReqCount : NetworkManager.Handler
	{
		System.Action<NetworkManager.ResultData> _failed;

		public NHandleFriendReqCount(UserInfo owner, System.Action<NetworkManager.ResultData> failed)
		{
			_failed = failed;
			client = new WWWClient(owner, "main/friend/get_applied_friend_count");
			new RQM_RENLANO_main_friend_common().setRequestData(ref client);
			method = new NetworkManager.Method(this.ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
		}

		private REM_RENLANO_Base ResponceMethod(string responceData)
		{
			REM_RENLANO_main_friend_common rcv = new REM_RENLANO_main_friend_common();
			rcv.Init(responceData);
			if (rcv.isProcessSuccess())
			{
				_FriendRequestNum = rcv._friendCommonData.resultCode;
			}
			return rcv;
		}

		private void FailedMethod()
		{
			if (_failed != null) _failed(new NetworkManager.ResultData());
		}
	}

	// ---- gacha (GACHA): the paid diamonds held (wallet/get_diamond_info, gacha/request), the tutorial's scene.
	public int hasPaidCoins;
	// Picks the communication-error dialog of Gacha_Effect; nothing in the first commit sets it.
	public static bool ࢮ = false;

	// The out-game tutorial moves on to this scene (e.g. "TUTORIAL_SESSION_007" after the tutorial draw).
	public static void SetTutorialScene(string scene) { curTutorial = scene; }
	// ---- end of gacha

	// ---- co-op matching (MATCH): the mission record of the last stage list, the tutorials seen.
	// Bits of the out-game tutorials seen this session (8: the matching top's multiplayer tutorial).
	public static int UnlockTutorialFlg = 0;

	// The mission's record in the last get_stage_list reply (null when that list does not hold it).
	public static REM_STRUCT_mission_data RecvMissionListData(int missionId)
	{
		foreach (REM_STRUCT_stage_data stage in Instance.GetRecvStageList())
		{
			REM_STRUCT_mission_data m = stage.mission_data != null ? stage.mission_data.Find(x => x.mission_id == missionId) : null;
			if (m != null) return m;
		}
		return null;
	}
	// ---- end of co-op matching
}
