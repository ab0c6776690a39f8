/*
 * Wraps a RQM_DATA_battleend held in the public field end; setRequestData runs the base step, then
 * that object's, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_end : RQM_RENLANO_Base
{
	// attribute

	// end
	public RQM_DATA_battleend end ;

	// constructor
	public	RQM_RENLANO_main_battle_end()
	{
		end = new RQM_DATA_battleend() ;
	}

	// main battle_end初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			end.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
