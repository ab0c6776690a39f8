/*
 * Wraps a RQM_DATA_login created in the constructor; setRequestData runs the base step, then
 * passes the same client to that object and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_character_login : RQM_RENLANO_Base
{
	// attribute
	
	// login
	public RQM_DATA_login login ;

	// constructor
	public	RQM_RENLANO_main_character_login()
	{
		login = new RQM_DATA_login() ;
	}

	// initialize
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			login.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
