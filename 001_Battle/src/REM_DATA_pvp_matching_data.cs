/*
 * Parses a PvP matching opponent: name, trophy and defense stats, a list of unit IDs, and the
 * trophy change for a win or a loss.
 */
using System.Collections.Generic;
using REM.SECURE;
using REM.COMMON;
using JsonData = LitJson.JsonData;


public class REM_DATA_pvp_matching_data
{
	public string name;
	public int trophy;				//!< 取得トロフィー数
	public int defense_count;
	public int defense_win;
	public List<int> draw_unit_id;
	public int win_trophy_num;		// 勝った時の増減値
	public int lose_trophy_num;		// 負けた時の増減値

	public REM_DATA_pvp_matching_data(JsonData j)
	{
		// The list is created here, not in Init, so a second Init call appends the new IDs after
		// the old ones. An empty array adds nothing.
		draw_unit_id = new List<int>();
		Init(j);
	}

	public void Init(JsonData jsonData)
	{
		this.name = (string)jsonData["name"];
		this.trophy = (int)jsonData["trophy"];
		this.defense_count = (int)jsonData["defense_count"];
		this.defense_win = (int)jsonData["defense_win"];
		for (int i = 0; i < jsonData["draw_unit_id"].Count; i++)
		{
			int id = (int)jsonData["draw_unit_id"][i];
			draw_unit_id.Add(id);
		}
		this.win_trophy_num = (int)jsonData["win_trophy_num"];
		this.lose_trophy_num = (int)jsonData["lose_trophy_num"];
	}

}
