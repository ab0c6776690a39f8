/*
 * Holds a RQM_DATA_guild_rejectapplication from the field initializer; building the request runs
 * the empty base step, then that object's setRequestData on the same client.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_rejectapplication : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_rejectapplication reject_application = new RQM_DATA_guild_rejectapplication() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_rejectapplication()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			reject_application.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
