/*
 * Holds a RQM_DATA_guild_dismisssubmaster from the field initializer and forwards the client to it
 * after the empty base step, returning true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_dismisssubmaster : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_dismisssubmaster dismiss_submaster = new RQM_DATA_guild_dismisssubmaster() ;

	// コンストラクタ
	public RQM_RENLANO_main_guild_dismisssubmaster()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			dismiss_submaster.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
