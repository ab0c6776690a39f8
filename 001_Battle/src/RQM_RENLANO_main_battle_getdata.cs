/*
 * Wraps a RQM_DATA_battlegetdata created at construction; setRequestData runs the base step and
 * then that object's setRequestData on the same client, returning true.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_getdata : RQM_RENLANO_Base
{
	// attribute
	
	// get_data
	public RQM_DATA_battlegetdata get_data ;
	
	// constructor
	public	RQM_RENLANO_main_battle_getdata()
	{
		get_data = new RQM_DATA_battlegetdata() ;
	}
	
	// main battle_get_data初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			get_data.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
