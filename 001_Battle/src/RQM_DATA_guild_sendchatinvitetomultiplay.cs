/*
 * Sends a mission id and password for a guild chat multiplay invite. Both default to 0, which
 * passes the checks, so only negative values make setRequestData log and return false.
 */
using UnityEngine;

public class RQM_DATA_guild_sendchatinvitetomultiplay {
	int mission_id;
	int password;
	public RQM_DATA_guild_sendchatinvitetomultiplay() {}

	public void setMissionId(int arg_missionId)
	{
		  mission_id = arg_missionId;
	}

	public void setPassword(int arg_password)
	{
 		password = arg_password;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( mission_id < 0 )	{
			Debug.Log("RQM_DATA_guild_sendchatinvitetomultiplay:mission_id=" + mission_id.ToString());
			return false;
		}
		client.AddData("mission_id", mission_id.ToString());
		// mission_id has already been added when a negative password makes this return false.
		if( password < 0 )	{
			Debug.Log("RQM_DATA_guild_sendchatinvitetomultiplay:password=" + password.ToString());
			return false;
		}
		client.AddData("password", password.ToString());

		return true;
	}
}
