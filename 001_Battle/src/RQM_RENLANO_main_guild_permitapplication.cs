/*
 * Holds a RQM_DATA_guild_permitapplication created by the field initializer; setRequestData runs
 * the base step, then passes the same client to that object, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_permitapplication : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_permitapplication permit_application = new RQM_DATA_guild_permitapplication() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_permitapplication()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			permit_application.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
