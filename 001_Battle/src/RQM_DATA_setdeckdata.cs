/*
 * Sends a deck as a comma-separated list of unit ids. setDeckData stores the caller's list by
 * reference, and an empty list logs and returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class RQM_DATA_setdeckdata {
	List<int> list_unique_unit_id;
	
	public RQM_DATA_setdeckdata() {
    list_unique_unit_id = new List<int>();
  }

  public void setDeckData(List<int> deck_data_list)
	{
		list_unique_unit_id = deck_data_list;
	}

  public bool setRequestData( ref WWWClient client)
  {
  	if( list_unique_unit_id.Count == 0 )
		{
		  	Debug.Log("RQM_DATA_setdeckdata:list_unique_unit_id no set");
			return false;
		}

		string list = string.Empty;
		foreach( var unit in list_unique_unit_id )
		{
			list += unit + ",";
		}

    // The trailing comma is removed, so [4,9,2] is sent as "4,9,2".
    client.AddData("deck_data",list.TrimEnd(new char[]{','}));

    // The logged text is the same string that was just added to the request.
    Debug.Log("RQM_DATA_setdeckdata:deck_data:" + list.TrimEnd(new char[]{','}));
		
		return true;
  }
}
