/*
 * Turns server JSON replies about units, decks, gacha, friends, login, PvP rooms and league
 * history into plain objects that the rest of the game reads through public fields or getters.
 * Each constructor passes its JsonData to Init, which reads fixed keys with casts, walks JSON
 * arrays in order to build lists, and replaces the state from any earlier call. Getters hand out
 * the stored lists themselves, so changes a caller makes are seen by later readers. Only
 * before_league_history is read behind a presence check; every other key is expected to be there
 * with the cast type.
 */
using UnityEngine;
using System.Collections.Generic;

public class REM_DATA_buildup_unit
{
	UnitDataInfo.UnitClassData unit;
	
	public REM_DATA_buildup_unit( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{	
		// The unit is created empty and then filled by its own setJson, so the field layout is
		// decided by UnitClassData, not by this class.
		unit = new UnitDataInfo.UnitClassData();
		unit.setJson(json_data);
	}
	public UnitDataInfo.UnitClassData getUnit()
	{
		return unit;
	}
}

public class REM_DATA_buildup_weapon
{
	UnitDataInfo.UnitClassData before_unit;
	UnitDataInfo.UnitClassData after_unit;
	
	public REM_DATA_buildup_weapon( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{	
		// getBeforeUnit and getAfterUnit return two separate objects parsed from the "before" and
		// "after" children, so a caller can compare the two states; both are created before either
		// is filled, so a failure parsing "after" leaves before_unit already filled.
		before_unit		= new UnitDataInfo.UnitClassData();
		after_unit		= new UnitDataInfo.UnitClassData();
		before_unit.setJson(	json_data["before"]);
		after_unit.setJson(		json_data["after"]);
	}
	public UnitDataInfo.UnitClassData getBeforeUnit()
	{
		return before_unit;
	}
	public UnitDataInfo.UnitClassData getAfterUnit()
	{
		return after_unit;
	}
}

public class REM_DATA_continuebattle
{
	public int resultCode;
	
	public REM_DATA_continuebattle( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		// resultCode is kept as the raw int; no value is checked here.
		resultCode = (int)json_data["resultCode"];
	}
}

public class REM_DATA_deck_data
{
	List<List<int>> deck_list;
	
	public REM_DATA_deck_data( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{	
		// The reply is a top-level array of deck objects; each deck's "unique_unit_id_list"
		// becomes one inner list, keeping array order, so deck_list[0] is the first deck in the
		// reply.
		deck_list = new List<List<int>>();
		
		// An empty top-level array gives an empty deck_list, and then every getDeckData call
		// returns null.
		for( int i=0 ; i<json_data.Count ; i++){
			List<int> unit_id_list = new List<int>();
			for( int j=0 ; j<json_data[i]["unique_unit_id_list"].Count ; j++){
				unit_id_list.Add((int)json_data[i]["unique_unit_id_list"][j]);
			}
			deck_list.Add(unit_id_list);
		}
	}
	/// <summary>
	/// deck_no is 1-based: it is shifted down by one before the range check and the lookup. With
	/// three decks, deck_no 1 returns deck_list[0], deck_no 3 returns deck_list[2], and deck_no 0
	/// or 4 gives null instead of throwing, so callers must handle null.
	/// </summary>
	public List<int> getDeckData(int deck_no)
	{
		if( deck_no - 1 >= deck_list.Count || deck_no - 1 < 0){
			return null;
		}
		return deck_list[deck_no - 1];
	}
}

public class REM_DATA_dialog_data : REM_RENLANO_Base
{
	public List<REM_STRUCT_dialog_data> dialog_data_list;
	
	public REM_DATA_dialog_data( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	/// <summary>
	/// Unlike most classes here, Init returns a bool; it is always true, and the constructor
	/// ignores it.
	/// </summary>
	public bool Init( LitJson.JsonData json_data)
	{
		dialog_data_list = new List<REM_STRUCT_dialog_data>();
		for( int i=0 ; i<json_data.Count ; i++){
			REM_STRUCT_dialog_data dialog_data = new REM_STRUCT_dialog_data(json_data[i]);
			dialog_data_list.Add(dialog_data);
		}
		return true;
	}
}

public class REM_DATA_DIRECTORY : REM_RENLANO_Base
{
	public List<REM_STRUCT_directory> list;
	
	public REM_DATA_DIRECTORY( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public bool Init( LitJson.JsonData json_data)
	{
		list = new List<REM_STRUCT_directory>();
		for( int i=0 ; i<json_data.Count ; i++){
			REM_STRUCT_directory directory = new REM_STRUCT_directory(json_data[i]);
			list.Add(directory);
		}
		return true;
	}
	/// <summary>
	/// This returns the list itself, so adding to or removing from it also changes what
	/// GetDirectoryCount reports.
	/// </summary>
	public List<REM_STRUCT_directory> GetDirectoryList()
	{
		return list;
	}
	/// <summary>
	/// These getters index list without a range check, so index must lie between 0 and
	/// GetDirectoryCount() minus 1; anything else makes List throw ArgumentOutOfRangeException.
	/// </summary>
	public int GetId(int index)
	{
		return list[index].id;
	}
	public int GetDirectoryId(int index)
	{
		return list[index].directory_id;
	}
	public int GetDirectoryGetTime(int index)
	{
		return list[index].get_time;
	}
	public int GetOpenState(int index)
	{
		return list[index].open_state;
	}
	public int GetDirectoryCount()
	{
		return list.Count;
	}
}

public class REM_DATA_evo_material
{
	public Dictionary<int, int> h_evo;
	
	public REM_DATA_evo_material( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{	
		// Keys are the array position plus 10, not the position itself: an array [5, 7, 9] becomes
		// {10:5, 11:7, 12:9}. Because i only rises, Add never meets a duplicate key, and an empty
		// array leaves the dictionary empty.
		h_evo = new Dictionary<int, int>();
		
		for( int i=0 ; i<json_data.Count ; i++){
			h_evo.Add((10 + i), (int)json_data[i]);
		}
	}
}


public class REM_DATA_evolution_unit
{
	REM_STRUCT_new_unit unit;
	
	public REM_DATA_evolution_unit( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{	
		// Same two-step pattern as the buildup unit: create empty, then let REM_STRUCT_new_unit
		// fill itself through setJson.
		unit = new REM_STRUCT_new_unit();
		unit.setJson(	json_data);
	}
	public REM_STRUCT_new_unit getUnit()
	{
		return unit;
	}
}

public class REM_DATA_friend_user_list
{
	List<REM_STRUCT_friend_data> friend_data_list;
	
	public REM_DATA_friend_user_list( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{	
		friend_data_list = new List<REM_STRUCT_friend_data>();

		int i;
		for( i=0 ; i<json_data.Count ; i++)
		{
			REM_STRUCT_friend_data friend_data = new REM_STRUCT_friend_data(json_data[i]);
			friend_data_list.Add(friend_data);
		}
	}
	public List<REM_STRUCT_friend_data> getList()
	{
		return friend_data_list;
	}
}

public class REM_DATA_friendcommon
{	
	public int resultCode;
	public REM_DATA_friendcommon( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		resultCode = (int)json_data["resultCode"];
	}
}

public class REM_DATA_gacha_get_unit_list
{
	List<REM_STRUCT_new_unit> unitdata_list;
	
	public REM_DATA_gacha_get_unit_list( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{	
		// Each array element gets its own REM_STRUCT_new_unit, so the list holds one entry per
		// element in reply order, with no merging of repeated units.
		unitdata_list = new List<REM_STRUCT_new_unit>();
		
		for( int i=0 ; i<json_data.Count ; i++){
			REM_STRUCT_new_unit unit = new REM_STRUCT_new_unit();
			unit.setJson(json_data[i]);
			unitdata_list.Add(unit);
		}
	}
	public List<REM_STRUCT_new_unit> getList()
	{
		return unitdata_list;
	}
}

public class REM_DATA_gacha_list
{
	List<REM_STRUCT_tab_data> gacha_tab;
	
	public REM_DATA_gacha_list( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{	
		gacha_tab = new List<REM_STRUCT_tab_data>();
		
		for( int i=0 ; i<json_data.Count ; i++){
			REM_STRUCT_tab_data tab_data = new REM_STRUCT_tab_data(json_data[i]);
			gacha_tab.Add(tab_data);
		}
	}
	public List<REM_STRUCT_tab_data> getList()
	{
		return gacha_tab;
	}
}

public class REM_DATA_getbattleroomhealth
{	
	public int isAlive;
	public REM_DATA_getbattleroomhealth( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		// The JSON key is "is_alive" and the value is kept as an int, not turned into a bool;
		// callers compare it themselves.
		isAlive = (int)json_data["is_alive"];
	}
}

public class REM_DATA_history_data
{
	public REM_STRUCT_league_history league_history;
	public REM_STRUCT_before_league_history before_league_history;//このシーズンのデータがない可能性があることに注意
	public REM_STRUCT_integration_history integration_history;
	
	public REM_DATA_history_data( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		league_history = new REM_STRUCT_league_history(json_data["league_history"]);
		// The presence check keeps Init from indexing a key that may be absent. When the key is
		// missing on a first Init the field stays null. On a repeat Init without the key, the
		// object from the earlier call stays in place.
		if( REM_RENLANO_Base.JsonDataContainsKey(json_data, "before_league_history") == true ){
			before_league_history = new REM_STRUCT_before_league_history(json_data["before_league_history"]);
		}
		integration_history = new REM_STRUCT_integration_history(json_data["integration_history"]);
	}
}
public class REM_STRUCT_league_history
{
	public int		attack_count;
	public int		attack_win;
	public int		attack_win_streak;
	public int		defense_count;
	public int		defense_win;
	public int		defense_win_streak;
	
	public REM_STRUCT_league_history( LitJson.JsonData json)
	{
		Init(json);
	}
	public void Init( LitJson.JsonData json)
	{
		attack_count		= (int)json["attack_count"];
		attack_win			= (int)json["attack_win"];
		attack_win_streak	= (int)json["attack_win_streak"];
		defense_count		= (int)json["defense_count"];
		defense_win			= (int)json["defense_win"];
		defense_win_streak	= (int)json["defense_win_streak"];
	}
}
public class REM_STRUCT_before_league_history
{
	public int start_date;
	public int end_date;
	public int class_rank;
	public int class_id;
	public int attack_count;
	public int attack_win;
	public int defense_count;
	public int defense_win;
	
	public REM_STRUCT_before_league_history( LitJson.JsonData json)
	{
		Init(json);
	}
	public void Init( LitJson.JsonData json)
	{
		start_date		= (int)json["start_date"];
		end_date		= (int)json["end_date"];
		class_rank		= (int)json["class_rank"];
		class_id		= (int)json["class_id"];
		attack_count	= (int)json["attack_count"];
		attack_win		= (int)json["attack_win"];
		defense_count	= (int)json["defense_count"];
		defense_win		= (int)json["defense_win"];
	}
}
public class REM_STRUCT_integration_history
{
	public int		total_attack_count;
	public int		total_defense_count;
	public int		total_attack_win;
	public int		total_defense_win;
	
	public int		max_class_id;
	public int		max_rank;
	public int		max_trophy;
	public int		max_attack_win;
	public int		max_defense_win;
	public int		max_attack_win_streak;
	public int		max_defense_win_streak;
	
	public int		last_season_id;
	
	public REM_STRUCT_integration_history( LitJson.JsonData json)
	{
		Init(json);
	}
	public void Init( LitJson.JsonData json)
	{
		total_attack_count			= (int)json["total_attack_count"];
		total_defense_count			= (int)json["total_defense_count"];
		total_attack_win			= (int)json["total_attack_win"];
		total_defense_win			= (int)json["total_defense_win"];
		max_class_id				= (int)json["max_class_id"];
		max_rank					= (int)json["max_rank"];
		max_trophy					= (int)json["max_trophy"];
		max_attack_win				= (int)json["max_attack_win"];
		max_defense_win				= (int)json["max_defense_win"];
		max_attack_win_streak		= (int)json["max_attack_win_streak"];
		max_defense_win_streak		= (int)json["max_defense_win_streak"];
		last_season_id				= (int)json["last_season_id"];
	}
}

public class REM_DATA_limited_login_bonus
{
	int list_count;
	List<REM_STRUCT_limited_login_data> login_bonus_list;
	
	public REM_DATA_limited_login_bonus( LitJson.JsonData json_data)
	{
		Init(json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		login_bonus_list = new List<REM_STRUCT_limited_login_data>();
		// list_count, not the array's own length, sets how many entries are read, so the array
		// needs at least list_count elements. If login_bonus_list is not an array, the list stays
		// empty while getListCount still reports the sent count.
		list_count = (int)json_data["list_count"];
		if(json_data["login_bonus_list"].IsArray == true)
		{
			for(int i = 0; i < list_count ; i++)
			{
				login_bonus_list.Add(new REM_STRUCT_limited_login_data(json_data["login_bonus_list"][i]));
			}
		}
	}
	public List<REM_STRUCT_limited_login_data> getLimitedLoginDatas()
	{
		return login_bonus_list;
	}
	public int getListCount()
	{
		return list_count;
	}
}

public class REM_DATA_log_data
{
	public int defense_num;
	public int defense_win;
	public int trophy_change;
	
	public REM_DATA_log_data( LitJson.JsonData json)
	{
		Init( json);
	}
	public void Init( LitJson.JsonData json)
	{	
		defense_num			= (int)json["defense_num"];
		defense_win			= (int)json["defense_win"];
		trophy_change	= (int)json["trophy_change"];
	}
}

public class REM_DATA_login
{
	int first_login;

	public REM_DATA_login( LitJson.JsonData json)
	{
		Init(json);
	}
	public void Init( LitJson.JsonData json)
	{
		first_login = (int)json["first_login"];
	}
	public bool getFirstLoginFlag()
	{
		// Any nonzero first_login reads as true; only 0 gives false.
		if(first_login != 0)
			return true;
		return false;
	}
}

public class REM_DATA_precreateroom_data
{
	public int resultCode;
	public int password;
	public long token;
	public ulong matchingPUID;
	public string ip = string.Empty;
	public List<int> port_list;

	public REM_DATA_precreateroom_data( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		resultCode = (int)json_data["resultCode"];
		password = (int)json_data["password"];
		token = (long)json_data["token"];

		// LitJson may hold the number as either an int or a long, so its type is checked before
		// casting, because the cast to the other type would throw. Convert.ToUInt64 throws
		// OverflowException for a negative value.
		LitJson.JsonData js = json_data["matchingPUID"];
		matchingPUID = js.IsLong ? System.Convert.ToUInt64((long)js) : System.Convert.ToUInt64((int)js);
		ip = (string)json_data["matchingIp"];

		port_list = new List<int>();
		int i;
		// Every element of the "matchingPort" array becomes one entry in port_list, in order; an
		// empty array leaves it empty.
		for( i=0 ; i<json_data["matchingPort"].Count ; i++)
		{
			port_list.Add((int)json_data["matchingPort"][i]);
		}
	}
}

public class REM_DATA_preenterroom_data
{
	public int resultCode;
	public long token;
	public ulong matchingPUID;
	public string ip = string.Empty;
	public List<int> port_list;

	public REM_DATA_preenterroom_data( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		resultCode = (int)json_data["resultCode"];
		token = (long)json_data["token"];
		// Same int-or-long handling as in REM_DATA_precreateroom_data, written inline; this reply
		// carries no "password".
		matchingPUID = json_data["matchingPUID"].IsLong ? System.Convert.ToUInt64((long)json_data["matchingPUID"]) : System.Convert.ToUInt64((int)json_data["matchingPUID"]);
		ip = (string)json_data["matchingIp"];

		port_list = new List<int>();
		int i;
		for( i=0 ; i<json_data["matchingPort"].Count ; i++)
		{
			port_list.Add((int)json_data["matchingPort"][i]);
		}
	}
}

public class REM_DATA_presentcommon
{	
	public int resultCode;
	public REM_DATA_presentcommon( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		resultCode = (int)json_data["resultCode"];
	}
}

public class REM_DATA_pvp_end_user_result
{
	public string name;
	public int leader_unit_id;
	public int base_trophy;
	public int get_trophy_num;
	public int achievement_bonus;
	
	public REM_DATA_pvp_end_user_result( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		name						= (string)json_data["name"];
		leader_unit_id				= (int)json_data["leader_unit_id"];
		base_trophy					= (int)json_data["base_trophy"];
		get_trophy_num				= (int)json_data["get_trophy_num"];
		achievement_bonus			= (int)json_data["achievement_bonus"];
	}
}

public class REM_DATA_pvp_event_info
{
	public int season_id;
	public int set_flg;
	public int class_id;
	public string explanation;
	public int mission_id;
	public int start_date;
	public int open_date;
	public int end_date;
	public int bannerAtlasLabel;
	public string bannerSpriteName;
	public int preparatory_phase;
	
	public REM_DATA_pvp_event_info( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		// Every field is read unconditionally with an int or string cast, so each date and id in
		// the reply must be held as an int by LitJson.
		season_id					= (int)json_data["season_id"];
		set_flg						= (int)json_data["set_flg"];
		class_id					= (int)json_data["class_id"];
		explanation					= (string)json_data["explanation"];
		mission_id					= (int)json_data["mission_id"];
		start_date					= (int)json_data["start_date"];
		open_date					= (int)json_data["open_date"];
		end_date					= (int)json_data["end_date"];
		bannerAtlasLabel 			= (int)json_data["bannerAtlasLabel"];
		bannerSpriteName 			= (string)json_data["bannerSpriteName"];
		preparatory_phase			= (int)json_data["preparatory_phase"];
	}
}

public class REM_DATA_pvp_exhibition
{
	public string header;
	public string short_explanation;
	public string long_explanation;
	public int end_time;
	public List<REM_STRUCT_match> match_list;
	
	/////////////////////////////////////////////////
	//メソッド
	/////////////////////////////////////////////////
	public REM_DATA_pvp_exhibition( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		header				= (string)json_data["header"];
		short_explanation	= (string)json_data["short_explanation"];
		long_explanation	= (string)json_data["long_explanation"];
		end_time			= (int)json_data["end_time"];
		
		match_list			= new List<REM_STRUCT_match>();
		// Each match_list element is parsed by the nested REM_STRUCT_match, which reads its own
		// "draw_unit_id" array, so a failure inside any one match stops the whole Init.
		for( int i=0 ; i<json_data["match_list"].Count ; i++){
			REM_STRUCT_match match	= new REM_STRUCT_match(json_data["match_list"][i]);
			match_list.Add(match);
		}
	}
	
	
	/////////////////////////////////////////////////
	//子クラス
	/////////////////////////////////////////////////
	public class REM_STRUCT_match
	{
		public int match_target_id;
		public int match_id;
		public string botton_str;
		public string name;
		public int trophy;
		public int defense_count;
		public int defense_win;
		public List<int> draw_unit_id;
		
		/////////////////////////////////////////////////
		//メソッド
		/////////////////////////////////////////////////
		public REM_STRUCT_match( LitJson.JsonData json)
		{
			Init( json);
		}
		public void Init( LitJson.JsonData json)
		{
			match_target_id		= (int)json["match_target_id"];
			match_id			= (int)json["match_id"];
			botton_str			= (string)json["botton_str"];
			name				= (string)json["name"];
			trophy				= (int)json["trophy"];
			defense_count		= (int)json["defense_count"];
			defense_win			= (int)json["defense_win"];

			// The list is rebuilt on each Init, so a match parsed twice holds only the ids from
			// the second call.
			draw_unit_id		= new List<int>();
			for(int i = 0; i < json["draw_unit_id"].Count ; i++)
			{
				int id				= (int)json["draw_unit_id"][i];
				draw_unit_id.Add(id);
			}
		}
	}
}
