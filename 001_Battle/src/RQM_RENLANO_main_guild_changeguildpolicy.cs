/*
 * Holds a RQM_DATA_guild_changeguildpolicy from the field initializer; setRequestData runs the
 * base step and then that object's setRequestData on the same client.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_changeguildpolicy : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_changeguildpolicy change_guild_policy = new RQM_DATA_guild_changeguildpolicy() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_changeguildpolicy()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			change_guild_policy.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
