/*
 * Takes input_for_guest and input_friendly_rate in its only constructor and hands both to a
 * RQM_DATA_precreateroom, which receives the client after the empty base step.
 */
using UnityEngine;

public class RQM_RENLANO_main_matching_precreateroom : RQM_RENLANO_Base
{
	// attribute

	// data
	public RQM_DATA_precreateroom data ;

	// constructor
	public	RQM_RENLANO_main_matching_precreateroom(bool input_for_guest, int input_friendly_rate)
	{
		data = new RQM_DATA_precreateroom( input_for_guest, input_friendly_rate ) ;
	}

	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			data.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
