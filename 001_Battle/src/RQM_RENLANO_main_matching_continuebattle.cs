/*
 * Holds a RQM_DATA_continuebattle from the field initializer; setRequestData runs the empty base
 * step, then passes the same client to that object.
 */
using UnityEngine;

public class RQM_RENLANO_main_matching_continuebattle : RQM_RENLANO_Base
{
	// data
	public RQM_DATA_continuebattle data = new RQM_DATA_continuebattle() ;
	
	// constructor
	public	RQM_RENLANO_main_matching_continuebattle()
	{
	}
	
	// main continue_battle初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			data.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
