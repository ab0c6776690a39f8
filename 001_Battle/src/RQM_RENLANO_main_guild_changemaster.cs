/*
 * Holds a RQM_DATA_guild_changemaster, made by the field initializer, and forwards the client to
 * it after the base step, returning true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_changemaster : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_changemaster change_master = new RQM_DATA_guild_changemaster() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_changemaster()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			change_master.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
