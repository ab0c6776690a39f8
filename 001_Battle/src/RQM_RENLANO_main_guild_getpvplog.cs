/*
 * Request builder with nothing to send; its override calls the empty base and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_getpvplog : RQM_RENLANO_Base
{
	// コンストラクタ
	public	RQM_RENLANO_main_guild_getpvplog()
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
