/*
 * Holds a RQM_DATA_setmembercollectstatus from the field initializer; setRequestData runs the base
 * step, then that object's setRequestData on the same client.
 */
using UnityEngine;

public class RQM_RENLANO_main_matching_setmembercollectstatus : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_setmembercollectstatus data = new RQM_DATA_setmembercollectstatus() ;

	// コンストラクタ
	public	RQM_RENLANO_main_matching_setmembercollectstatus()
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
