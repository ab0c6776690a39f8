/*
 * Holds a RQM_DATA_battlestartmulti, created by the field initializer, and forwards the client to
 * it after the empty base step.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_startmulti : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_battlestartmulti data = new RQM_DATA_battlestartmulti() ;

	// コンストラクタ
	public	RQM_RENLANO_main_battle_startmulti()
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
