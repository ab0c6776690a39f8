/*
 * Wraps a RQM_DATA_setusername made in the constructor and forwards the same client to it after
 * the empty base step, then returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_character_setusername : RQM_RENLANO_Base
{
	// username
	public RQM_DATA_setusername setusername ;

	// constructor
	public	RQM_RENLANO_main_character_setusername()
	{
		setusername = new RQM_DATA_setusername() ;
	}

	// initialize
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			setusername.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
