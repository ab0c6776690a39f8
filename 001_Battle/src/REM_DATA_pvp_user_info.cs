/*
 * Reads the player's PvP status (attack count and cap, last attack time, lift_price_info, trophy)
 * from LitJson data; every key is required as an int.
 */
using REM.SECURE;
using REM.COMMON;
using JsonData = LitJson.JsonData;

public class REM_DATA_pvp_user_info
{
	public int attack_num;
	public int attack_max;
	public int last_attack_time;
	public int lift_price_info;
	public int trophy;
	
	
	public REM_DATA_pvp_user_info( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.attack_num = (int)jsonData["attack_num"];
		this.attack_max = (int)jsonData["attack_max"];
		this.last_attack_time = (int)jsonData["last_attack_time"];
		this.lift_price_info = (int)jsonData["lift_price_info"];
		this.trophy = (int)jsonData["trophy"];
	}
		
}
