/*
 * Parses the data sent when a ranking season ends into a tree of objects.
 * REM_DATA_ranking_end_data hands each of its three keys, result_data, next_ranking_data and
 * reward_data, to the constructor of the matching type. Reward data branches again into a class
 * reward and a league reward. Both pass their "reward" array to REM_STRUCT_reward, which turns
 * each element into a REM_STRUCT_drop_item. Each constructor only forwards to Init, so parsing
 * runs top-down, and a missing or mistyped key anywhere makes the whole construction fail.
 */
using System.Collections.Generic;
using REM.SECURE;
using REM.COMMON;
using JsonData = LitJson.JsonData;


//!レムデータ解析用クラス
// ランキング終了結果データ
public class REM_DATA_ranking_end_data
{
	
	public REM_STRUCT_result_data result_data;
	public REM_STRUCT_next_ranking_data next_ranking_data;
	public REM_STRUCT_reward_data reward_data;

	public REM_DATA_ranking_end_data(JsonData j)
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.result_data = new REM_STRUCT_result_data(jsonData["result_data"]);
		this.next_ranking_data = new REM_STRUCT_next_ranking_data(jsonData["next_ranking_data"]);
		this.reward_data = new REM_STRUCT_reward_data(jsonData["reward_data"]);
	}
}


/// <summary>
/// Splits the reward section into the class-based reward and the league reward; both keys are
/// required.
/// </summary>
public class REM_STRUCT_reward_data
{
	public REM_STRUCT_class_reward class_reward;
	public REM_STRUCT_league_reward league_reward;

	public REM_STRUCT_reward_data(JsonData j)
	{
		Init(j);
	}
	public void Init(JsonData jsonData)
	{
		this.class_reward = new REM_STRUCT_class_reward(jsonData["class_reward"]);
		this.league_reward = new REM_STRUCT_league_reward(jsonData["league_reward"]);
	}
}
/// <summary>
/// Holds the class ID, the rank within that class, and the items granted for it.
/// </summary>
public class REM_STRUCT_class_reward
{
	public int class_id;
	public int class_rank;
	public REM_STRUCT_reward reward;

	public REM_STRUCT_class_reward(JsonData j)
	{
		Init(j);
	}
	public void Init(JsonData jsonData)
	{
		this.class_id = (int)jsonData["class_id"];
		this.class_rank = (int)jsonData["class_rank"];
		this.reward = new REM_STRUCT_reward(jsonData["reward"]);
	}
}
/// <summary>
/// Holds the league class ID, an int reason code read as given, and the items granted.
/// </summary>
public class REM_STRUCT_league_reward
{
	public int class_id;
	public int reason;
	public REM_STRUCT_reward reward;

	public REM_STRUCT_league_reward( JsonData j )
	{
		Init(j);
	}
	public void Init( JsonData jsonData )
	{
		this.class_id = (int)jsonData["class_id"];
		this.reason = (int)jsonData["reason"];
		this.reward = new REM_STRUCT_reward(jsonData["reward"]);
	}
}

public class REM_STRUCT_reward
{
	/// <summary>
	/// Filled from a bare JSON array. Init indexes jsonData by position, so the value passed in
	/// must be the array itself, not an object that holds it.
	/// </summary>
	public List<REM_STRUCT_drop_item> reward;

	public REM_STRUCT_reward(JsonData j)
	{
		// Created before Init, so Init only appends. An empty array leaves an empty list, and a
		// repeat Init call adds to the items already there.
		this.reward = new List<REM_STRUCT_drop_item>();
		Init(j);
	}
	public void Init(JsonData jsonData)
	{
		for (int i = 0; i < jsonData.Count; i++)
		{
			REM_STRUCT_drop_item dropItem = new REM_STRUCT_drop_item(jsonData[i]);
			this.reward.Add(dropItem);
		}
	}
} 

/// <summary>
/// Holds the season summary: start and end date as ints, final trophy count, class and rank, and
/// attack and defense counts with their wins.
/// </summary>
public class REM_STRUCT_result_data
{
	public int start_date;
	public int end_date;
	public int trophy;
	public int class_id;
	public int class_rank;
	public int attack_count;
	public int attack_win;
	public int defense_count;
	public int defense_win;
	
	public REM_STRUCT_result_data( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.start_date = (int)jsonData["start_date"];
		this.end_date = (int)jsonData["end_date"];
		this.trophy = (int)jsonData["trophy"];
		this.class_id = (int)jsonData["class_id"];
		this.class_rank = (int)jsonData["class_rank"];
		this.attack_count = (int)jsonData["attack_count"];
		this.attack_win = (int)jsonData["attack_win"];
		this.defense_count = (int)jsonData["defense_count"];
		this.defense_win = (int)jsonData["defense_win"];
	}
}

/// <summary>
/// Holds the class for the next season and a lift_price_info value read under the same key name as
/// in REM_DATA_pvp_user_info.
/// </summary>
public class REM_STRUCT_next_ranking_data
{
	public int next_class_id;
	public int lift_price_info;
	
	public REM_STRUCT_next_ranking_data( JsonData j )
	{
		Init(j);
	}
	public void Init( JsonData jsonData )
	{
		this.next_class_id = (int)jsonData["next_class_id"];	
		this.lift_price_info = (int)jsonData["lift_price_info"];	
	}
}
