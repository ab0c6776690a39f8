/*
 * Sends a new guild name; a null or empty name, including the unset default, makes setRequestData
 * log and return false without adding data.
 */
using UnityEngine;

public class RQM_DATA_guild_changeguildname {
	string guild_name = string.Empty;
	public RQM_DATA_guild_changeguildname() {}

	public void setGuildName(string arg_guildName)
	{
		guild_name = arg_guildName;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( string.IsNullOrEmpty(guild_name) )	{
			Debug.Log("RQM_DATA_guild_createguild:invalid guild_name=" + guild_name);
			return false;
		}
		client.AddData("guild_name", guild_name);

		return true;
	}
}
