/*
 * Holds a guild master's name, rank, last active time and leader unit, readable from and
 * exportable to LitJson data.
 */
using LitJson;

public class REM_STRUCT_guild_master
{
	public string name;
	public int rank;
	public int pvp_class;
	public int lastdate;
	public UnitDataInfo.UnitClassData leader;
	
	public REM_STRUCT_guild_master()
	{
	}

	public REM_STRUCT_guild_master( JsonData j )
	{
		Init(j);
	}
	
	public void Init( JsonData jsonData)
	{
		this.name = (string)jsonData["name"];
		this.rank = (int)jsonData["rank"];
		// A null lastdate becomes 0 instead of failing the int cast; a master without the value
		// still parses.
		if(jsonData["lastdate"] == null){
			this.lastdate = 0;
		}else{
			this.lastdate = (int)jsonData["lastdate"];
		}
		// The leader is created empty and then filled by setJson, the same way other types in this
		// program build units.
		this.leader = new UnitDataInfo.UnitClassData();
		this.leader.setJson(jsonData["leader"]);
	}
	
	public JsonData ExportJsonData()
	{
		JsonData jsonData = new JsonData();

		Common.JsonParser.SetDataToJsonData(ref jsonData, "name", this.name );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "rank", this.rank );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "lastdate", this.lastdate );
		// leader must be set before export, because it is called without a null check. Init always
		// sets it, but the parameterless constructor does not.
		Common.JsonParser.SetDataToJsonData(ref jsonData, "leader", this.leader.ExportJsonData() );

		return jsonData;
	}

}
