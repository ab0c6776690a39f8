// Stand-in web API's co-op matching paths (messi/test/*): room tokens and passwords for the entry server stand-in (stubs/BattleServer).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		// Open rooms by password. A room token is the mission id (high 32 bits, the entry server reads it from there) and the
		// password, so that a second player's stand-in (another user, GameServer --user) finds the room the entry server holds.
		static readonly Dictionary<int, long> MatchingRooms = new Dictionary<int, long>();
		static readonly Random matchingPasswords = new Random();

		static long RoomToken(int missionId, int password) { return ((long)missionId << 32) | (uint)password; }

		static JsonData EntryAddress(JsonData d)
		{
			d["entry_host"] = "127.0.0.1";
			d["entry_port"] = int.TryParse(Environment.GetEnvironmentVariable("BATTLESERVER_ENTRY_PORT"), out int p) ? p : 17301;
			return d;
		}

		static int Field(Dictionary<string, string> f, string key) { return f.TryGetValue(key, out string v) && int.TryParse(v, out int n) ? n : 0; }

		// messi/test/pre_create_room {missionId, ...}: a new room's token and the password guests enter it with.
		static JsonData MatchingPreCreateRoom(string path, Dictionary<string, string> fields, ServerState st)
		{
			lock (MatchingRooms)
			{
				int password;
				do password = matchingPasswords.Next(100000, 1000000); while (MatchingRooms.ContainsKey(password));
				long token = RoomToken(Field(fields, "missionId"), password);
				MatchingRooms[password] = token;
				JsonData d = Obj();
				d["room_token"] = token;
				d["password"] = password;
				return EntryAddress(d);
			}
		}

		// messi/test/pre_enter_room {missionId, password}: the room's token (the entry server refuses a room it does not hold).
		static JsonData MatchingPreEnterRoom(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["room_token"] = RoomToken(Field(fields, "missionId"), Field(fields, "password"));
			return EntryAddress(d);
		}

		// messi/test/check_matching_room_valid {missionId, password}: whether that room is open for that mission.
		static JsonData MatchingCheckRoomValid(string path, Dictionary<string, string> fields, ServerState st)
		{
			lock (MatchingRooms)
			{
				bool ok = MatchingRooms.TryGetValue(Field(fields, "password"), out long token) && (int)(token >> 32) == Field(fields, "missionId");
				JsonData d = Obj();
				d["is_valid"] = ok ? 1 : 0;
				return d;
			}
		}

		// messi/test/set_member_collect_status {isEnable, puuid}: echoes the setting.
		static JsonData MatchingSetMemberCollectStatus(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["is_enable"] = Field(fields, "isEnable");
			return d;
		}

		// messi/test/set_unit {unitIndex, replacementUnitId, devUnitId, puuid}: echoes the slot's new unit.
		static JsonData MatchingSetUnit(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["unit_index"] = Field(fields, "unitIndex");
			d["unit_id"] = Field(fields, "replacementUnitId");
			return d;
		}

		// messi/test/continue_battle {result_id, continue_key, ...}: accepts the continue.
		static JsonData MatchingContinueBattle(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["result_id"] = Field(fields, "result_id");
			d["continue_key"] = Field(fields, "continue_key");
			return d;
		}

		// messi/test/get_battle_room_health {battle_room_id, puuid}: a room the client names is alive.
		static JsonData MatchingGetBattleRoomHealth(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["battle_room_id"] = Field(fields, "battle_room_id");
			d["is_alive"] = Field(fields, "battle_room_id") != 0 ? 1 : 0;
			return d;
		}
	}
}
