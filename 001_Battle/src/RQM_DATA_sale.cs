/*
 * Sends a list of unit ids to sell. Units can be added one by one or a whole list can be handed
 * in; handing in a list replaces the internal one by reference, so later additions also change the
 * caller's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RQM_DATA_sale {
    List<int> sale_unit_id;
	
	public RQM_DATA_sale() {
        sale_unit_id = new List<int>();
    }

    public void setSaleUniqueUnitIdList(List<int> argList)
	{
		sale_unit_id = argList;
	}
    public void addSaleUniqueUnitId(int uniqueUnitId)
    {
        sale_unit_id.Add(uniqueUnitId);
    }

    public bool setRequestData( ref WWWClient client)
    {
        // A null list passed to setSaleUniqueUnitIdList makes this Count access throw instead of
        // returning false.
        if( sale_unit_id.Count == 0 ) {
            Debug.Log("RQM_DATA_sale:list_sale_unit_id no set");
            return false;
        }

        string list = string.Empty;
        foreach( var unit in sale_unit_id ) {
            list += unit + ",";
        }

        // The trailing comma is removed, so [10,20] is sent as "10,20".
        client.AddData("sale_unit_id", list.TrimEnd(new char[]{','}));

        return true;
    }
}
