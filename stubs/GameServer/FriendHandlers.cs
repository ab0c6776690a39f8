// Stand-in web API's friend paths (main/friend/*): invite code, search by invite code, friend and request lists, apply/permit/reject/remove,
// answered from state keys friend_invite_code, other_users, friends, friend_requests (players who applied to us) and friend_sent.
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		public const string ErrorFriendNotFound = "E0510149";

		static List<int> FriendIds(ServerState st, string key)
		{
			if (!Has(st.Data, key)) st.Data[key] = Arr();
			List<int> ids = new List<int>();
			foreach (JsonData v in st.Data[key]) ids.Add((int)v);
			return ids;
		}

		static void FriendSetIds(ServerState st, string key, List<int> ids)
		{
			JsonData a = Arr();
			foreach (int id in ids) a.Add(id);
			st.Data[key] = a;
		}

		static JsonData FriendUser(ServerState st, int characterId, string key, int value)
		{
			foreach (JsonData u in st.Data["other_users"])
				if ((int)u["character_id"] == characterId || (key != null && (int)u[key] == value)) return u;
			return null;
		}

		// The user record as the replies carry it (other_user / friend_user: both sets of keys).
		static JsonData FriendUserRecord(ServerState st, JsonData u)
		{
			JsonData r = Obj();
			foreach (string k in u.Keys) r[k] = u[k];
			r["is_friend"] = FriendIds(st, "friends").Contains((int)u["character_id"]) ? 1 : 0;
			return r;
		}

		static JsonData FriendReply(int resultCode) { JsonData d = Obj(); d["resultCode"] = resultCode; return d; }

		static int FriendTarget(Dictionary<string, string> f) { return f.TryGetValue("target_character_id", out string v) && int.TryParse(v, out int n) ? n : 0; }

		// main/friend/get_invite_code: our own code, as resultCode.
		static JsonData FriendGetInviteCode(string path, Dictionary<string, string> f, ServerState st)
		{
			return FriendReply((int)st.Data["friend_invite_code"]);
		}

		// main/friend/get_applied_friend_count: how many players wait for our answer, as resultCode.
		static JsonData FriendGetAppliedCount(string path, Dictionary<string, string> f, ServerState st)
		{
			return FriendReply(FriendIds(st, "friend_requests").Count);
		}

		// main/friend/get_character_from_invite_code (target_character_id = the code): other_user, or E0510149.
		static JsonData FriendGetCharacterFromInviteCode(string path, Dictionary<string, string> f, ServerState st)
		{
			int code = FriendTarget(f);
			JsonData u = code == 0 ? null : FriendUser(st, -1, "invite_code", code);
			if (u == null) return Error(ErrorFriendNotFound, 0, "Friend", "No player has this ID.");
			JsonData d = Obj();
			d["other_user"] = FriendUserRecord(st, u);
			return d;
		}

		// friendlist entries {character_id, friend_character_id, status, modified, player} for the ids under key.
		static JsonData FriendListReply(ServerState st, string key, int status)
		{
			JsonData list = Arr();
			foreach (int id in FriendIds(st, key))
			{
				JsonData u = FriendUser(st, id, null, 0);
				if (u == null) continue;
				JsonData e = Obj();
				e["character_id"] = st.Data["user"]["character_id"];
				e["friend_character_id"] = id;
				e["status"] = status;
				e["modified"] = "";
				e["player"] = FriendUserRecord(st, u);
				list.Add(e);
			}
			JsonData d = Obj();
			d["friendlist"] = list;
			d["is_maintenance"] = 0;
			return d;
		}

		static JsonData FriendGetFriendList(string path, Dictionary<string, string> f, ServerState st) { return FriendListReply(st, "friends", 1); }
		static JsonData FriendGetApplied(string path, Dictionary<string, string> f, ServerState st) { return FriendListReply(st, "friend_requests", 0); }

		// main/friend/apply_friend: a request to a known player who is not yet a friend.
		static JsonData FriendApply(string path, Dictionary<string, string> f, ServerState st)
		{
			int id = FriendTarget(f);
			if (FriendUser(st, id, null, 0) == null) return Error(ErrorFriendNotFound, 0, "Friend", "No player has this ID.");
			if (FriendIds(st, "friends").Contains(id)) return Error("E0510150", 0, "Friend", "Already a friend.");
			List<int> sent = FriendIds(st, "friend_sent");
			if (!sent.Contains(id)) sent.Add(id);
			FriendSetIds(st, "friend_sent", sent);
			return FriendReply(0);
		}

		// main/friend/permit_friend, reject_friend: the request leaves the list; permit makes a friend.
		static JsonData FriendAnswer(string path, Dictionary<string, string> f, ServerState st)
		{
			int id = FriendTarget(f);
			List<int> req = FriendIds(st, "friend_requests");
			if (!req.Remove(id)) return Error("E0510151", 0, "Friend", "No such request.");
			FriendSetIds(st, "friend_requests", req);
			if (path.EndsWith("permit_friend"))
			{
				List<int> friends = FriendIds(st, "friends");
				if (!friends.Contains(id)) friends.Add(id);
				FriendSetIds(st, "friends", friends);
			}
			return FriendReply(0);
		}

		// main/friend/remove_friend.
		static JsonData FriendRemove(string path, Dictionary<string, string> f, ServerState st)
		{
			List<int> friends = FriendIds(st, "friends");
			if (!friends.Remove(FriendTarget(f))) return Error("E0510152", 0, "Friend", "Not a friend.");
			FriendSetIds(st, "friends", friends);
			return FriendReply(0);
		}
	}
}
