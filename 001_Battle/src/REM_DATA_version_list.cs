/*
 * Parses a JSON array of resource entries into REM_STRUCT_resource_data objects in array order.
 * Init rebuilds the list on each call, and getList returns the stored list, not a copy.
 */
using System.Collections.Generic;
using LitJson;
using REM.SECURE;
using REM.COMMON;
using static UserInfo;

public class REM_DATA_version_list
{
	private List<REM_STRUCT_resource_data> versionList;

	public REM_DATA_version_list(JsonData j)
	{
		Init(j);
	}


	public void Init( JsonData jsonData )
	{
		this.versionList = new List<REM_STRUCT_resource_data>();
		for (int i = 0; i < jsonData.Count; i++)
		{
			REM_STRUCT_resource_data data = new REM_STRUCT_resource_data(jsonData[i]);
			this.versionList.Add(data);
		}
	}

	public List<REM_STRUCT_resource_data> getList()
	{
		return this.versionList;
	}
}
