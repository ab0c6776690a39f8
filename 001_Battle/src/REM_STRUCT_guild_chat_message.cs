/*
 * Holds one guild chat message. Init reads it from LitJson data and ExportJsonData writes it back
 * under the same key names, so a message can round-trip. The parameterless constructor leaves
 * every field at its default, for a message built in code.
 */
using LitJson;

public class REM_STRUCT_guild_chat_message
{
	public int message_id;
	public int state;
	public int type;
	public string text;
	public int stamp;
	public REM_STRUCT_guild_multiplay_info multiplay_info;
	public int character_id;
	public string user_name;
	public int unit_id;
	public int created;
	
	public REM_STRUCT_guild_chat_message()
	{
	}
	
	public REM_STRUCT_guild_chat_message( JsonData j )
	{
		Init(j);
	}
	
	public void Init( JsonData jsonData)
	{
		this.message_id = (int)jsonData["message_id"];
		this.state = (int)jsonData["state"];
		this.type = (int)jsonData["type"];
		this.text = (string)jsonData["text"];
		this.stamp = (int)jsonData["stamp"];
		// multiplay_info is optional. A null value leaves the field null instead of being parsed.
		if(jsonData["multiplay_info"] != null){
			this.multiplay_info = new REM_STRUCT_guild_multiplay_info(jsonData["multiplay_info"]);
		}
		else{
			this.multiplay_info = null;
		}
		this.character_id = (int)jsonData["character_id"];
		this.user_name = (string)jsonData["user_name"];
		this.unit_id = (int)jsonData["unit_id"];
		this.created = (int)jsonData["created"];
	}
	
	/// <summary>
	/// Builds a new JsonData on each call from the current fields, using the key set Init reads.
	/// </summary>
	public JsonData ExportJsonData()
	{
		JsonData jsonData = new JsonData();
		
		Common.JsonParser.SetDataToJsonData(ref jsonData, "message_id", this.message_id );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "state", this.state );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "type", this.type );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "text", this.text );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "stamp", this.stamp );
		// The null case is carried over: with no multiplay_info, null is passed to
		// SetDataToJsonData instead of nested data.
		Common.JsonParser.SetDataToJsonData(ref jsonData, "multiplay_info", this.multiplay_info != null ? this.multiplay_info.ExportJsonData() : null );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "character_id", this.character_id );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "user_name", this.user_name );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "unit_id", this.unit_id );
		Common.JsonParser.SetDataToJsonData(ref jsonData, "created", this.created );
		
		return jsonData;
	}
}
