/*
 * Passes input_for_guest, input_room_id and input_friendly_rate from its only constructor to a
 * RQM_DATA_preenterroom, whose setRequestData gets the client after the base step.
 */
using UnityEngine;

public class RQM_RENLANO_main_matching_preenterroom : RQM_RENLANO_Base
{
	// attribute

	// data
	public RQM_DATA_preenterroom data ;

	// constructor
	public	RQM_RENLANO_main_matching_preenterroom(bool input_for_guest, int input_room_id, int input_friendly_rate)
	{
		data = new RQM_DATA_preenterroom( input_for_guest, input_room_id, input_friendly_rate ) ;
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
