/*
 * Wraps a RQM_DATA_pvp_free_match created in the constructor; setRequestData runs the empty base
 * step, then passes the same client to that object, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_pvp_free_match : RQM_RENLANO_Base
{
	// attribute
	
	// pvp_free_match
	public RQM_DATA_pvp_free_match pvp_free_match ;

	// constructor
	public	RQM_RENLANO_main_pvp_free_match()
	{
		pvp_free_match = new RQM_DATA_pvp_free_match() ;
	}

	// main pvp_free_match初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			pvp_free_match.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
