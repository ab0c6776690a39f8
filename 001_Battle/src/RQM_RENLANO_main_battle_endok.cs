/*
 * Wraps a RQM_DATA_battleendok, created in the constructor, and builds a request by forwarding the
 * client to it after the empty base step.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_endok : RQM_RENLANO_Base
{
	// attribute

	// battle_endok
	public RQM_DATA_battleendok end_ok ;

	// constructor
	public	RQM_RENLANO_main_battle_endok()
	{
		end_ok = new RQM_DATA_battleendok() ;
	}

	// main battle_end_ok初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			end_ok.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
