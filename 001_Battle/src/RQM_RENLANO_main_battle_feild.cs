/*
 * Wraps a RQM_DATA_battlefeild in the public field feild, made at construction; setRequestData
 * runs the base step, then forwards the client to it.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_feild : RQM_RENLANO_Base
{
	// attribute
	
	// feild
	public RQM_DATA_battlefeild feild ;

	// constructor
	public	RQM_RENLANO_main_battle_feild()
	{
		feild = new RQM_DATA_battlefeild() ;
	}

	// main battle_feild初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			feild.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
