/*
 * Builds a request without parameters; only the empty base step runs before true is returned.
 */
using UnityEngine;

public class RQM_RENLANO_main_pvp_end_data_read : RQM_RENLANO_Base
{
	// constructor
	public	RQM_RENLANO_main_pvp_end_data_read()
	{
	}

	// initialize
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
		}

		return true ;
	}
}
