/*
 * Converts a JSON array of units into UnitDataInfo.UnitClassData objects. Each one is created
 * empty and then filled by setJson from its element. getList returns the stored list, not a copy.
 */
using System.Collections.Generic;
using LitJson;
using REM.SECURE;
using REM.COMMON;
using static UserInfo;


public class REM_DATA_unit_list
{
	private List<UnitDataInfo.UnitClassData> unitData;

	
	public REM_DATA_unit_list( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.unitData = new List<UnitDataInfo.UnitClassData>();
		for(int i = 0; i < jsonData.Count; i++)
		{
			UnitDataInfo.UnitClassData unit = new UnitDataInfo.UnitClassData();
			unit.setJson(jsonData[i]);
			this.unitData.Add(unit);
		}
	}
	
	public List<UnitDataInfo.UnitClassData> getList()
	{
		return this.unitData;
	}
	
}
