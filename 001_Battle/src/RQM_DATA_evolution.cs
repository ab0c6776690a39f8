/*
 * Sends the base unit id for an evolution request; setBaseUniqueUnitId must run first, since the
 * default of -1 makes setRequestData log and return false.
 */
using UnityEngine;

public class RQM_DATA_evolution {
	int base_unique_unit_id = -1;

	public RQM_DATA_evolution(){}

	public void setBaseUniqueUnitId(int arg_id)
	{
		base_unique_unit_id = arg_id;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( base_unique_unit_id == -1 )
		{
		  	Debug.Log("RQM_DATA_buildup:base_unit_id no set");
			return false;
		}

		client.AddData("base_unit_id", base_unique_unit_id.ToString());

		return true;
	}
}
