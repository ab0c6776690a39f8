using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's own data for the session, resident. CreateInstance makes it and starts the
/// download of main/character/get_user_info; bDownloadEnd turns true when the reply has been
/// stored (also after a failed request, so the bring-up does not wait forever).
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
		public int unitExtensionCount;	// not in the reply; read by the shop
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
		if (rcv.user_info != null)
		{
			SetUserData(rcv.user_info.getUserInfo());
		}
		_unitList = rcv.unit_list;
		_deckData = rcv.deck_data;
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

		private void FailedMethod()
		{
			_owner.bDownloadEnd = true;
		}
	}
}
