/*
 * Builds one USER_DATA record from the user-info response. Init creates a fresh USER_DATA on each
 * call and fills it field by field. A reference obtained earlier from getUserInfo therefore keeps
 * the old record. getUserInfo returns the current record without copying it.
 */
using LitJson;
using REM.SECURE;
using REM.COMMON;
using static UserInfo;


public class REM_DATA_user_info
{
	private USER_DATA userData;

	
	public REM_DATA_user_info( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.userData = new USER_DATA();

		this.userData.character_id = (int)jsonData["character_id"];		//!<ユーザーＩＤ
		this.userData.name = (string)jsonData["name"];					//!<ユーザー名
		this.userData.rank = (int)jsonData["rank"];						//!<ユーザーランク					
		this.userData.exp = (int)jsonData["exp"];						//!<ユーザー経験値					
		// Some keys feed fields with other names: "ap" goes to action_point and "diamond" to
		// diamond_piece. A search by field name will not find the key.
		this.userData.action_point = (int)jsonData["ap"];							//!<AP						
		this.userData.money = (int)jsonData["money"];					//!<ゼニ					
		this.userData.elixir = (int)jsonData["elixir"];					//!<エリクシール数					
		this.userData.diamond_piece = (int)jsonData["diamond"];				//!<ジュエル数					
		this.userData.primary_deck = (int)jsonData["primary_deck"];		//!<セットされているデッキ番号					
		this.userData.friend_pt = (int)jsonData["friend_pt"];			//!<フレンドポイント					
		this.userData.max_unit = (int)jsonData["max_unit"];				//!<モンスターストック数					
		this.userData.total_login_day = (int)jsonData["total_login_day"];		//!<ログイン日数					
		this.userData.update_ap_time = (int)jsonData["update_ap_time"];	//!<最終APUP日時					
		this.userData.total_login_day = (int)jsonData["total_login_day"];		//!<ログイン日数
		// Both external_id strings are stored exactly as received; nothing in this class decodes
		// or checks them.
		this.userData.external_id_iv	= (string)jsonData["external_id_iv"];
		this.userData.external_id_cipher= (string)jsonData["external_id_cipher"];

	}

	public USER_DATA getUserInfo()
	{
		return this.userData;
	}
	
}
