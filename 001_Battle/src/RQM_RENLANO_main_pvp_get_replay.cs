/*
 * Wraps a RQM_DATA_pvp_get_replay created in the constructor; setRequestData runs the empty base
 * step, then passes the same client to that object, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_pvp_get_replay : RQM_RENLANO_Base
{
	// attribute
	
	// pvp_get_replay
	public RQM_DATA_pvp_get_replay pvp_get_replay ;

	// constructor
	public	RQM_RENLANO_main_pvp_get_replay()
	{
		pvp_get_replay = new RQM_DATA_pvp_get_replay() ;
	}

	// main pvp_get_replay初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			pvp_get_replay.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
