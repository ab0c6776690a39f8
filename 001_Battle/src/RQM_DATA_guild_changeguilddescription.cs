/*
 * Sends a new guild description; a null or empty string, including the unset default, makes
 * setRequestData log and return false without adding data.
 */
using UnityEngine;

public class RQM_DATA_guild_changeguilddescription {
	string description = string.Empty;
	public RQM_DATA_guild_changeguilddescription() {}

	public void setDescription(string arg_description)
	{
		description = arg_description;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( string.IsNullOrEmpty(description) )	{
			Debug.Log("RQM_DATA_guild_createguild:invalid description=" + description);
			return false;
		}
		client.AddData("description", description);

		return true;
	}
}
