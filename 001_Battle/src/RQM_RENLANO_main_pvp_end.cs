/*
 * Wraps a RQM_DATA_pvp_end created in the constructor; setRequestData runs the base step, then
 * passes the same client to that object.
 */
using UnityEngine;

public class RQM_RENLANO_main_pvp_end : RQM_RENLANO_Base
{
	// attribute
	
	// pvp_end
	public RQM_DATA_pvp_end pvp_end ;

	// constructor
	public	RQM_RENLANO_main_pvp_end()
	{
		pvp_end = new RQM_DATA_pvp_end() ;
	}

	// main pvp_end初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			pvp_end.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
