/*
 * Turns server JSON replies about battles into plain objects. Each constructor hands its JsonData
 * to Init, which reads fixed keys and builds nested lists by walking the JSON arrays in order, so
 * list order matches the reply. Calling Init again on an existing object replaces every field and
 * list with new ones built from the new data. Keys are read without presence checks, so each named
 * key must be present and hold the cast type, or Init stops with an exception after the earlier
 * fields are already set.
 */
using UnityEngine;
using System.Collections.Generic;

public class REM_DATA_battle_data
{
	List<REM_STRUCT_enemy_data> enemy_list;
	REM_STRUCT_ability_effect ability_effect;

	public REM_DATA_battle_data( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		enemy_list = new List<REM_STRUCT_enemy_data>();
		// enemy_list is rebuilt from scratch on each Init, so entries from an earlier call are
		// dropped; getEnemyDataList returns this same list, so a caller that changes it changes
		// the object's own copy.
		for( int i=0 ; i<json_data["enemy_data"].Count ; i++){
			REM_STRUCT_enemy_data enemy_data = new REM_STRUCT_enemy_data(json_data["enemy_data"][i]);
			enemy_list.Add(enemy_data);
		}
		ability_effect = new REM_STRUCT_ability_effect(json_data["ability_effect"]);
	}
	public List<REM_STRUCT_enemy_data> getEnemyDataList(){
		return enemy_list;
	}
	public REM_STRUCT_ability_effect getAbilityEffectData(){
		return ability_effect;
	}
}

public class REM_DATA_battle_first_meeting_bonus
{
	public int first_meeting_num;
	public int get_diagram_num;
	
	public REM_DATA_battle_first_meeting_bonus( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		first_meeting_num		= (int)json_data["first_meeting_num"];
		// The field name and the JSON key differ here: get_diagram_num is filled from
		// "get_diagram".
		get_diagram_num			= (int)json_data["get_diagram"];
	}
}

public class REM_DATA_battle_first_mission_clear_bonus
{
	public REM_STRUCT_drop_item first_mission_clear_bonus;
	
	public REM_DATA_battle_first_mission_clear_bonus( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		// The whole JsonData object, not a child key, is passed on, so this bonus's fields sit at
		// the top level of the reply.
		first_mission_clear_bonus = new REM_STRUCT_drop_item(json_data);
	}
}

public class REM_DATA_battle_result_drop
{
	public List<REM_STRUCT_drop_item> challenge;
	public List<REM_STRUCT_charisma_drop_item> charisma;
	public List<REM_STRUCT_drop_item> drop;
	
	public REM_DATA_battle_result_drop( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		// The three lists are filled independently; an empty array in any of them gives an empty
		// list, never null.
		challenge = new List<REM_STRUCT_drop_item>();
		for( int i=0 ; i<json_data["challenge"].Count ; i++){
			REM_STRUCT_drop_item challenge_data = new REM_STRUCT_drop_item(json_data["challenge"][i]);
			challenge.Add(challenge_data);
		}
		charisma = new List<REM_STRUCT_charisma_drop_item>();
		for( int i=0 ; i<json_data["charisma"].Count ; i++){
			REM_STRUCT_charisma_drop_item charisma_data = new REM_STRUCT_charisma_drop_item(json_data["charisma"][i]);
			charisma.Add(charisma_data);
		}
		drop = new List<REM_STRUCT_drop_item>();
		for( int i=0 ; i<json_data["drop"].Count ; i++){
			REM_STRUCT_drop_item drop_data = new REM_STRUCT_drop_item(json_data["drop"][i]);
			drop.Add(drop_data);
		}
	}
}

public class REM_DATA_battle_result_unit
{
	public REM_DATA_unit_list before;
	public REM_DATA_unit_list after;
	
	public REM_DATA_battle_result_unit( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		before = new REM_DATA_unit_list(json_data["before"]);
		after = new REM_DATA_unit_list(json_data["after"]);
	}
}

public class REM_DATA_battle_result_user
{
	public REM_DATA_user_info before;
	public REM_DATA_user_info after;
	public List<REM_STRUCT_other_user> friend;
	
	public REM_DATA_battle_result_user( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		before = new REM_DATA_user_info(json_data["before"]);
		after = new REM_DATA_user_info(json_data["after"]);
		
		// friend is built after before and after, so if the friend array fails to parse, both user
		// snapshots are already set.
		friend = new List<REM_STRUCT_other_user>();
		for( int i=0 ; i<json_data["friend"].Count ; i++){
			REM_STRUCT_other_user other_user = new REM_STRUCT_other_user(json_data["friend"][i]);
			friend.Add(other_user);
		}
	}
}

public class REM_DATA_break_info
{
	public int enemy_class_id;
	public string enemy_name;
	public int trophy_before;
	public int trophy_after;
	
	public REM_DATA_break_info( LitJson.JsonData json_data)
	{
		Init( json_data);
	}
	public void Init( LitJson.JsonData json_data)
	{
		enemy_class_id	= (int)json_data["enemy_class_id"];
		enemy_name		= (string)json_data["enemy_name"];
		trophy_before	= (int)json_data["trophy_before"];
		trophy_after	= (int)json_data["trophy_after"];
	}
}
