/*
 * Holds a RQM_DATA_guild_changeguildname from the field initializer and forwards the client to it
 * once the empty base step has run.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_changeguildname : RQM_RENLANO_Base
{
	// パラメーター

	// ギルド 名 
	public RQM_DATA_guild_changeguildname change_guild_name = new RQM_DATA_guild_changeguildname() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_changeguildname()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			change_guild_name.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
