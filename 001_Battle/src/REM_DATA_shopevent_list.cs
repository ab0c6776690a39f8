/*
 * Parses a JSON array into shop-event records in element order; getList returns the stored list
 * itself, so callers' changes affect it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class REM_DATA_shopevent_list
{
	private List<REM_STRUCT_shopevent_data> mEventList;

	public REM_DATA_shopevent_list (JsonData jsonData)
	{
		Init (jsonData);
	}

	public void Init (JsonData jsonData)
	{
		// Each Init call starts over with an empty list.
		mEventList = new List<REM_STRUCT_shopevent_data> ();
		
		for (int i = 0; i < jsonData.Count; i++) {
			REM_STRUCT_shopevent_data data = new REM_STRUCT_shopevent_data (jsonData [i]);
			mEventList.Add (data);
		}
	}

	public List<REM_STRUCT_shopevent_data> getList ()
	{
		return mEventList;
	}
}
