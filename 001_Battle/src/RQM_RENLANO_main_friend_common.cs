/*
 * Holds a RQM_DATA_friendcommon from the field initializer and passes the client to it after the
 * empty base step.
 */
using UnityEngine;

public class RQM_RENLANO_main_friend_common : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_friendcommon data = new RQM_DATA_friendcommon() ;

	// コンストラクタ
	public RQM_RENLANO_main_friend_common()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			data.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
