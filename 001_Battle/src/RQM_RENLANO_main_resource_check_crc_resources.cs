/*
 * Wraps a RQM_DATA_resource_check_crc_resource created in the constructor; setRequestData runs the
 * empty base step, then passes the same client to that object, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_resource_check_crc_resources : RQM_RENLANO_Base
{
	// パラメーター

	// CRC。リソース 
	public RQM_DATA_resource_check_crc_resource crc_resources ;

	// コンストラクタ
	public	RQM_RENLANO_main_resource_check_crc_resources()
	{
		crc_resources = new RQM_DATA_resource_check_crc_resource() ;
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			crc_resources.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
