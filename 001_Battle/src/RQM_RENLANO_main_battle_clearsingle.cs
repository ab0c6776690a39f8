/*
 * Wraps a public RQM_DATA_battleclearsingle made in the constructor; building a request runs the
 * base step, then hands the same client to that object's setRequestData.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_clearsingle : RQM_RENLANO_Base
{
	// attribute

	// clear_single
	public RQM_DATA_battleclearsingle clear_single ;

	// constructor
	public	RQM_RENLANO_main_battle_clearsingle()
	{
		clear_single = new RQM_DATA_battleclearsingle() ;
	}

	// main battle_clear_single 战斗完成
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			clear_single.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
