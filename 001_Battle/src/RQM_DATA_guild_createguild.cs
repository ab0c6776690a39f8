/*
 * Collects four guild settings through separate setters and sends them together for guild
 * creation. All four are required: names must be non-empty, and policy and permission_system must
 * be positive. All setters must run before setRequestData, in any order.
 */
using UnityEngine;

public class RQM_DATA_guild_createguild {
	int policy;
	int permission_system;
	string guild_name = string.Empty;
	string description = string.Empty;
	public RQM_DATA_guild_createguild() {}

	public void setGuildName(string arg_guildName)
	{
		guild_name = arg_guildName;
	}

	public void setPolicy(int arg_Policy)
	{
		policy = arg_Policy;
	}

	public void setPermissionSystem(int arg_PermissionSystem)
	{
		permission_system = arg_PermissionSystem;
	}

	public void setDescription(string arg_description)
	{
		description = arg_description;
	}

	public bool setRequestData( ref WWWClient client)
	{
		// Every check runs before the first AddData, so a failed check returns false without
		// leaving part of the guild data in the client. The first failing field is the only one
		// logged.
		if( string.IsNullOrEmpty(guild_name) )	{
			Debug.Log("RQM_DATA_guild_createguild:invalid guild_name=" + guild_name);
			return false;
		}
		if( policy <= 0 )	{
			Debug.Log("RQM_DATA_guild_createguild:invalid policy=" + policy.ToString());
			return false;
		}
		if( permission_system <= 0 )	{
			Debug.Log("RQM_DATA_guild_createguild:invalid permission_system=" + permission_system.ToString());
			return false;
		}
		if( string.IsNullOrEmpty(description) )	{
			Debug.Log("RQM_DATA_guild_createguild:invalid description=" + description);
			return false;
		}
		client.AddData("guild_name", guild_name);
		client.AddData("policy", policy.ToString());
		client.AddData("permission_system", permission_system.ToString());
		client.AddData("description", description);

		return true;
	}
}
