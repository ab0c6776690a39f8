/*
 * Holds a RQM_DATA_setunit from the field initializer and forwards the client to it after the
 * empty base step.
 */
using UnityEngine;

public class RQM_RENLANO_main_matching_setunit : RQM_RENLANO_Base
{
	// マッチングセットのパラメータです。
	public RQM_DATA_setunit data = new RQM_DATA_setunit() ;

	// コンストラクタ。
	public	RQM_RENLANO_main_matching_setunit()
	{
	}

	// main setUnit初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			data.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
