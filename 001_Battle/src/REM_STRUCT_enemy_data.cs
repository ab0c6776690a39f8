/*
 * Parses one placed enemy: wave, x and y position, base_val, and its drops, each built as a
 * REM_STRUCT_drop_item. It differs from the nested type of the same name inside REM_DATA_pvp_log.
 */
using System;
using System.Collections.Generic;
using LitJson;


[System.Serializable]
public class REM_STRUCT_enemy_data
{
	public int wave_id;
	public int x;
	public int y;
	public int base_val;
	public List<REM_STRUCT_drop_item> drop_data;

	public REM_STRUCT_enemy_data( JsonData j )
	{
		Init( j );
	}

	public void Init( JsonData jsonData	)
	{
		this.wave_id = (int)jsonData["wave_id"];
		this.x = (int)jsonData["x"];
		this.y = (int)jsonData["y"];
		this.base_val = (int)jsonData["base_val"];
		// The drop list is replaced on every Init; an empty drop_data array gives an empty list.
		this.drop_data = new List<REM_STRUCT_drop_item> ();
		for (int i = 0; i < jsonData["drop_data"].Count; i++)
		{
			REM_STRUCT_drop_item drop_item = new REM_STRUCT_drop_item (jsonData["drop_data"][i]);
			this.drop_data.Add(drop_item);
		}
	}
}
