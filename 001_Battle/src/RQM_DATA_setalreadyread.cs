/*
 * Sends unit ids to mark as already read. Ids come from addUniqueUnitId or from a whole list that
 * replaces the internal one by reference, so later additions also change the caller's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RQM_DATA_setalreadyread {
    List<int> list_unique_unit_id;
	
	public RQM_DATA_setalreadyread() {
        list_unique_unit_id = new List<int>();
    }

    public void setUniqueUnitIdList(List<int> argList)
	{
		list_unique_unit_id = argList;
	}
    public void addUniqueUnitId(int uniqueUnitId)
    {
        list_unique_unit_id.Add(uniqueUnitId);
    }

    public bool setRequestData( ref WWWClient client)
    {
        // An empty list logs and returns false; a null list passed to the setter throws here
        // instead.
        if( list_unique_unit_id.Count == 0 ) {
            Debug.Log("RQM_DATA_setalreadyread:material_unit_id no set");
            return false;
        }

        string list = string.Empty;
        foreach( var unit in list_unique_unit_id ) {
            list += unit + ",";
        }

        // The trailing comma is removed, so [3,8] becomes "3,8".
        client.AddData("unique_unit_ids", list.TrimEnd(new char[]{','}));

        return true;
    }
}
