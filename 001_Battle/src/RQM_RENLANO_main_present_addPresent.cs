/*
 * Holds a RQM_DATA_addpresent from the field initializer; setRequestData runs the base step, then
 * passes the same client to that object.
 */
using UnityEngine;

public class RQM_RENLANO_main_present_addPresent : RQM_RENLANO_Base
{
	// パラメーター 

	// プレゼントを渡す
	public RQM_DATA_addpresent data = new RQM_DATA_addpresent() ;

	// コンストラクタ
	public	RQM_RENLANO_main_present_addPresent()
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
