/*
 * After the base Init succeeds, attack_num is read from the data section only when the process
 * reports success; otherwise it keeps its previous value.
 */
using LitJson;

public class REM_RENLANO_main_pvp_recovery_attack_num : REM_RENLANO_Base
{
	public int attack_num;				//!<	挑戦回数
	
	public REM_RENLANO_main_pvp_recovery_attack_num():base()
	{
	}

	public bool Init( string jsonString )
	{
		JsonData j = JsonMapper.ToObject(jsonString);
		if(false == Init(j))
		{
			return false;
		}

		if(isProcessSuccess() == true)
		{
			this.attack_num = (int)j[REM_TYPESTRING_DATA]["attack_num"];
		}

		return true;
	}
}
