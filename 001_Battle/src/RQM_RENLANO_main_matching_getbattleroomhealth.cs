/*
 * Holds a RQM_DATA_getbattleroomhealth from the field initializer and forwards the client to it
 * after the base step, returning true.
 */
using UnityEngine;

public class RQM_RENLANO_main_matching_getbattleroomhealth : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_getbattleroomhealth data = new RQM_DATA_getbattleroomhealth() ;

	// コンストラクタ
	public	RQM_RENLANO_main_matching_getbattleroomhealth()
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
