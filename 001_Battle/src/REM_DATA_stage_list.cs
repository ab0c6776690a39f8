/*
 * Turns a JSON array of stage entries into REM_STRUCT_stage_data objects in array order. Init
 * builds a new list on each call. getList returns the stored list itself, not a copy.
 */
using System.Collections.Generic;
using LitJson;
using REM.SECURE;
using REM.COMMON;
using static UserInfo;

public class REM_DATA_stage_list
{
	private List<REM_STRUCT_stage_data> stageData;

	public REM_DATA_stage_list( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData  )
	{
		this.stageData = new List<REM_STRUCT_stage_data>();
		for (int i = 0; i < jsonData.Count; i++)
		{
			REM_STRUCT_stage_data data = new REM_STRUCT_stage_data(jsonData[i]);
			this.stageData.Add(data);
		}
	}

	public List<REM_STRUCT_stage_data> getList()
	{
		return this.stageData;
	}
}
