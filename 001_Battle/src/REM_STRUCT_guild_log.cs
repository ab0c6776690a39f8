/*
 * Holds one guild log line: a log_format int, a log_parameter string kept as received, and the
 * acting character's ID, name, unit and creation time.
 */
using LitJson;

public class REM_STRUCT_guild_log
{
	public int log_format;
	public string log_parameter;
	public int character_id;
	public string user_name;
	public int unit_id;
	public int created;
	
	public REM_STRUCT_guild_log()
	{
	}
	
	public REM_STRUCT_guild_log(JsonData j)
	{
		Init(j);
	}
	
	public void Init(JsonData jsonData)
	{
		this.log_format = (int)jsonData["log_format"];
		this.log_parameter = (string)jsonData["log_parameter"];
		this.character_id = (int)jsonData["character_id"];
		this.user_name = (string)jsonData["user_name"];
		this.unit_id = (int)jsonData["unit_id"];
		this.created = (int)jsonData["created"];
	}

	/// <summary>
	/// Writes the same six keys Init reads, so the output can be passed back to Init.
	/// </summary>
	public JsonData ExportJsonData()
	{
		JsonData jsonData = new JsonData();
		
		Common.JsonParser.SetDataToJsonData(ref jsonData, "log_format", this.log_format );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "log_parameter", this.log_parameter );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "character_id", this.character_id );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "user_name", this.user_name );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "unit_id", this.unit_id );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "created", this.created );

		return jsonData;
	}
}
