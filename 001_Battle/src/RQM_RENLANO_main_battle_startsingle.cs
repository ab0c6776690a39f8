/*
 * Wraps a RQM_DATA_battlestartsingle created in the constructor; setRequestData runs the empty
 * base step, then passes the same client to that object, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_startsingle : RQM_RENLANO_Base
{
	// attribute

	// start_single
	public RQM_DATA_battlestartsingle start_single ;
	
	// constructor
	public	RQM_RENLANO_main_battle_startsingle()
	{
		start_single = new RQM_DATA_battlestartsingle() ;
	}

	// main battle_start_single初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			start_single.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
