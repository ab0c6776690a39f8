/*
 * Takes a log string at construction and gives it to a RQM_DATA_sendmulticlientlog; setRequestData
 * runs the empty base step, then passes the client to that object.
 */
using UnityEngine;

public class RQM_RENLANO_main_matching_sendmulticlientlog : RQM_RENLANO_Base
{
	// attribute

	// send_multi_client_log
	public RQM_DATA_sendmulticlientlog data ;
	
	// constructor
	public	RQM_RENLANO_main_matching_sendmulticlientlog(string log)
	{
		data = new RQM_DATA_sendmulticlientlog( log ) ;
	}
	
	// main sendmulticlientlog初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			data.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
