/*
 * Holds a RQM_DATA_guild_dischargemember created by the field initializer; setRequestData runs the
 * base step, then passes the same client to that object.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_dischargemember : RQM_RENLANO_Base
{
	// パラメーター 

	// ギルドを脱退
	public RQM_DATA_guild_dischargemember discharge_member = new RQM_DATA_guild_dischargemember() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_dischargemember()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			discharge_member.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
