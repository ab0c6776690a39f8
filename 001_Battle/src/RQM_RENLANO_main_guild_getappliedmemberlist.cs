/*
 * Adds no request fields; setRequestData calls the empty base step and then returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_getappliedmemberlist : RQM_RENLANO_Base
{
	// コンストラクタ
	public	RQM_RENLANO_main_guild_getappliedmemberlist()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
		}

		return true ;
	}
}
