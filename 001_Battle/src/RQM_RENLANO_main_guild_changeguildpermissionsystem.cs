/*
 * Holds a RQM_DATA_guild_changeguildpermissionsystem created by the field initializer;
 * setRequestData runs the empty base step, then passes the same client to that object, and returns
 * true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_changeguildpermissionsystem : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_changeguildpermissionsystem change_guild_permission_system = new RQM_DATA_guild_changeguildpermissionsystem() ;
	
	// コンストラクタ
	public	RQM_RENLANO_main_guild_changeguildpermissionsystem()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			change_guild_permission_system.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
