/*
 * Wraps a public RQM_DATA_battleclearmulti made in the constructor; setRequestData runs the empty
 * base step, passes the client to that object, then returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_clearmulti : RQM_RENLANO_Base
{
	// attribute

	// clearmulti
	public RQM_DATA_battleclearmulti clear_multi ;

	// constructor
	public	RQM_RENLANO_main_battle_clearmulti()
	{
		clear_multi = new RQM_DATA_battleclearmulti() ;
	}

	// main battle_clear_multi初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			clear_multi.setRequestData( ref reference_client ) ;

		}
		
		return true ;
	}
}
