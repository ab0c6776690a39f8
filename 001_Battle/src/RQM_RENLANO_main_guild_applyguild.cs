/*
 * Holds a RQM_DATA_guild_applyguild from the field initializer; building the request runs the base
 * step, then that object's setRequestData on the same client.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_applyguild : RQM_RENLANO_Base
{
	// パラメーター 

	// 申し込みアイテム
	public RQM_DATA_guild_applyguild apply_guild = new RQM_DATA_guild_applyguild() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_applyguild()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			apply_guild.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
