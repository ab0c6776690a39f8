/*
 * Wraps a RQM_DATA_exchange_evo_material created in the constructor; setRequestData runs the base
 * step, then passes the same client to that object's setRequestData, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_character_exchange_evo_material : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_exchange_evo_material exchange_evo_material ;

	// コンストラクタ
	public	RQM_RENLANO_main_character_exchange_evo_material()
	{
		exchange_evo_material = new RQM_DATA_exchange_evo_material() ;
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			exchange_evo_material.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
