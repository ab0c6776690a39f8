using LitJson;

namespace Matching
{
	/// <summary>
	/// Web API requests messi/test/pre_create_room and pre_enter_room: the room token (and, for a new
	/// room, the password guests join with) that the entry server knows the room by, and where that
	/// entry server listens (the client connects there).
	/// </summary>
	public class MatchingRoomNet : NetworkManager.Handler
	{
		public bool done;
		public bool ok;
		public long roomToken;
		public int password;

		public static MatchingRoomNet Create(int missionId)
		{
			MatchingRoomNet h = new MatchingRoomNet();
			h.client = new WWWClient(NetworkManager.instance, WWWRequestTypeDef.main.matching.pre_create_room);
			new RQM_DATA_precreateroom(true, missionId).setRequestData(ref h.client);
			NetworkManager.instance.RegisterClient(h);
			return h;
		}

		public static MatchingRoomNet Enter(int missionId, int password)
		{
			MatchingRoomNet h = new MatchingRoomNet();
			h.password = password;
			h.client = new WWWClient(NetworkManager.instance, WWWRequestTypeDef.main.matching.pre_enter_room);
			new RQM_DATA_preenterroom(true, missionId, password).setRequestData(ref h.client);
			NetworkManager.instance.RegisterClient(h);
			return h;
		}

		private MatchingRoomNet()
		{
			method = Reply;
			failed = () => { done = true; };
		}

		private REM_RENLANO_Base Reply(string text)
		{
			done = true;
			if (text == null) return null;
			JsonData json = JsonMapper.ToObject(text);
			if (json.IsObject && json.ContainsKey(REM_RENLANO_Base.REM_TYPESTRING_DATA)) json = json[REM_RENLANO_Base.REM_TYPESTRING_DATA];
			if (!json.IsObject || !json.ContainsKey("room_token")) return null;
			roomToken = long.Parse(json["room_token"].ToString());
			if (json.ContainsKey("password")) password = int.Parse(json["password"].ToString());
			if (json.ContainsKey("entry_host")) BattleClient.Client.EntryHost = json["entry_host"].ToString();
			if (json.ContainsKey("entry_port")) BattleClient.Client.EntryPort = int.Parse(json["entry_port"].ToString());
			ok = true;
			return null;
		}
	}
}
