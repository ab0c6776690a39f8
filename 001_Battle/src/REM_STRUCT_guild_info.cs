/*
 * Holds a guild's profile and its master. Init reads it from LitJson data and ExportJsonData
 * writes it back under the same keys, with the master exported through its own ExportJsonData.
 */
using LitJson;

public class REM_STRUCT_guild_info
{
	public int guild_id;
	public string guild_name;
	public int policy;
	public int permission_system;
	public string description;
	public int number_of_members;
	public int guild_lastdate;
	public REM_STRUCT_guild_master master_character;

	/// <summary>
	/// Leaves every field at its default, including a null master_character.
	/// </summary>
	public REM_STRUCT_guild_info()
	{
	}
	
	public REM_STRUCT_guild_info( JsonData j )
	{
		Init(j);
	}
	
	public void Init( JsonData jsonData)
	{
		this.guild_id = (int)jsonData["guild_id"];
		this.guild_name = (string)jsonData["guild_name"];
		this.policy = (int)jsonData["policy"];
		this.permission_system = (int)jsonData["permission_system"];
		this.description = (string)jsonData["description"];
		this.number_of_members = (int)jsonData["number_of_members"];
		this.guild_lastdate = (int)jsonData["guild_lastdate"];
		// The master is always created here, so an object filled by Init can always be exported.
		this.master_character = new REM_STRUCT_guild_master(jsonData["master_character"]);
	}
	
	public JsonData ExportJsonData()
	{
		JsonData jsonData = new JsonData();
		
		Common.JsonParser.SetDataToJsonData(ref jsonData, "guild_id", this.guild_id );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "guild_name", this.guild_name );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "policy", this.policy );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "permission_system", this.permission_system );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "description", this.description );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "number_of_members", this.number_of_members );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "guild_lastdate", this.guild_lastdate );
		// Needs master_character to be set: there is no null check, so an object made with the
		// parameterless constructor must have a master assigned before export.
		Common.JsonParser.SetDataToJsonData(ref jsonData, "master_character", this.master_character.ExportJsonData() );

		return jsonData;
	}
}
