/*
 * Holds a RQM_DATA_guild_createguild from the field initializer; building runs the empty base
 * step, then that object's setRequestData, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_createguild : RQM_RENLANO_Base
{
	// パラメーター 

	// ギルドを作成する
	public RQM_DATA_guild_createguild create_guild = new RQM_DATA_guild_createguild() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_createguild()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			create_guild.setRequestData( ref reference_client ) ;
			
		}

		return true ;
	}
}
