/*
 * Holds a RQM_DATA_recievepresent from the field initializer and forwards the client to it after
 * the empty base step, returning true.
 */
using UnityEngine;

public class RQM_RENLANO_main_present_recievePresent : RQM_RENLANO_Base
{
	// パラーメーター 

	// プレゼントを受取る
	public RQM_DATA_recievepresent data = new RQM_DATA_recievepresent() ;

	// コンストラクタ
	public	RQM_RENLANO_main_present_recievePresent()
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
