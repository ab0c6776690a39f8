/*
 * Wraps a RQM_DATA_gacha_request created in the constructor; setRequestData runs the base step,
 * then passes the same client to that object, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_gacha_request : RQM_RENLANO_Base
{
	// attribute
	
	// gacha_request
	public RQM_DATA_gacha_request gacha_request ;

	// constructor
	public	RQM_RENLANO_main_gacha_request()
	{
		gacha_request = new RQM_DATA_gacha_request() ;
	}

	// initialize
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			gacha_request.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
