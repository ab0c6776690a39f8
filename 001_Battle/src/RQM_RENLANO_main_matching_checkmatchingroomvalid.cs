/*
 * Takes a room id and room type in its only constructor and passes both straight to a
 * RQM_DATA_checkmatchingroomvalid, which receives the client after the base step.
 */
using UnityEngine;

public class RQM_RENLANO_main_matching_checkmatchingroomvalid : RQM_RENLANO_Base
{
	// attribute

	// data
	public RQM_DATA_checkmatchingroomvalid data ;

	// constructor
	public	RQM_RENLANO_main_matching_checkmatchingroomvalid(int input_room_id, int input_room_type)
	{
		data = new RQM_DATA_checkmatchingroomvalid( input_room_id, input_room_type ) ;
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
