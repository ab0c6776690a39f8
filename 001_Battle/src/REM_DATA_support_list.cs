/*
 * Builds one REM_STRUCT_other_user for each element of a JSON array, in order. Init replaces the
 * list on each call, and getList hands out the stored list, not a copy.
 */
using System.Collections.Generic;
using LitJson;
using REM.SECURE;
using REM.COMMON;
using static UserInfo;

public class REM_DATA_support_list
{
	private List<REM_STRUCT_other_user> userList;

	public REM_DATA_support_list( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.userList = new List<REM_STRUCT_other_user>();
		for (int i = 0; i < jsonData.Count; i++)
		{
			REM_STRUCT_other_user user = new REM_STRUCT_other_user(jsonData[i]);
			this.userList.Add(user);
		}
	}

	public List<REM_STRUCT_other_user> getList()
	{
		return this.userList;
	}
}
