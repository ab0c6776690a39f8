/*
 * Sends a guild id for an application; zero, which is also the unset default, or any negative id
 * makes setRequestData log and return false.
 */
using UnityEngine;

public class RQM_DATA_guild_applyguild {
	int guild_id;
	public RQM_DATA_guild_applyguild() {}

	public void setGuildId(int arg_guildId)
	{
		guild_id = arg_guildId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( guild_id <= 0 )	{
			Debug.Log("RQM_DATA_guild_applyguild:invalid guild_id=" + guild_id.ToString());
			return false;
		}
		client.AddData("guild_id", guild_id.ToString());

		return true;
	}
}
