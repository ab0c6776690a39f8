/*
 * Wraps a RQM_DATA_pvp_setdata created in the constructor; setRequestData runs the base step, then
 * passes the same client to that object's setRequestData.
 */
using UnityEngine;

public class RQM_RENLANO_main_pvp_set_data : RQM_RENLANO_Base
{
	// attribute
	
	// pvp_setdata
	public RQM_DATA_pvp_setdata pvp_setdata ;

	// constructor
	public	RQM_RENLANO_main_pvp_set_data()
	{
		pvp_setdata = new RQM_DATA_pvp_setdata() ;
	}

	// main pvp_set_data初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			pvp_setdata.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
