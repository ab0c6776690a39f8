/*
 * Parses one PvP battle-log entry and the opponent summary it embeds from LitJson data into public
 * fields. The constructor only forwards to Init, which reads each key with an explicit cast. Every
 * key must therefore be present with the matching JSON type, or the cast throws. Calling Init
 * again overwrites all fields from the new data.
 */
using REM.SECURE;
using REM.COMMON;
using JsonData = LitJson.JsonData;


public class REM_DATA_pvp_log
{
	//match_id    : 対戦ID
	//replay_log_id    : リプレイID
	//match_target_id    : 対戦先プレイヤーID
	//replay_target_id        	: リプレイ機能を使用したとき相手のUserID
	//log_type        : 対戦タイプ
	//battle_flg        : 対戦の結果
	//issue_flg    	: 発言通知
	//enemy_data        : 相手データ
	//time    	: タイムスタンプ
	//get_trophy_num    :  トロフィー増減値
	
	public int match_id;
	public int replay_log_id;
	public int match_target_id;
	public int replay_target_id;
	public int log_type;
	public int battle_flg;
	public int issue_flg;
	public REM_STRUCT_enemy_data enemy_data;
	public int time;
	public int get_trophy_num;


	public REM_DATA_pvp_log( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.match_id = (int)jsonData["match_id"];
		// This field is filled from the key "replay_id", not "replay_log_id", so a rename on
		// either side must keep this mapping.
		this.replay_log_id = (int)jsonData["replay_id"];
		this.match_target_id = (int)jsonData["match_target_id"];
		this.replay_target_id = (int)jsonData["replay_target_id"];
		this.log_type = (int)jsonData["log_type"];
		this.battle_flg  = (int)jsonData["battle_flg"];	
		this.issue_flg = (int)jsonData["issue_flg"];
		// Inside REM_DATA_pvp_log this name resolves to the nested class below, which hides the
		// top-level class of the same name. It expects the opponent's name and battle stats, not
		// wave and drop data.
		this.enemy_data = new REM_STRUCT_enemy_data(jsonData["enemy_data"]);
		this.time = (int)jsonData["time"];	
		this.get_trophy_num = (int)jsonData["get_trophy_num"];
	}
	
	/// <summary>
	/// Opponent summary for a log entry; code outside refers to it as
	/// REM_DATA_pvp_log.REM_STRUCT_enemy_data.
	/// </summary>
	public class REM_STRUCT_enemy_data
	{
		public string name;
		public int trophy;
		public int attack_num;
		public int attack_win;
		public int defense_num;
		public int defense_win;
		public int leader_unit_id;

		public REM_STRUCT_enemy_data( JsonData j )
		{
			Init(j);
		}
		public void Init( JsonData jsonData )
		{
			this.name = (string)jsonData["name"];
			this.trophy = (int)jsonData["trophy"];
			this.attack_num = (int)jsonData["attack_num"];
			this.attack_win = (int)jsonData["attack_win"];
			this.defense_num = (int)jsonData["defense_num"];
			this.defense_win = (int)jsonData["defense_win"];
			this.leader_unit_id = (int)jsonData["leader_unit_id"];
		}
	}
		
		
}
