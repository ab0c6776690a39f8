/// <summary>
/// Builds a guild search from optional filters. setRequestData adds only the filters that are set
/// and always returns true, so a search with no setter calls sends no fields.
/// </summary>
public class RQM_DATA_guild_searchguild {
	int policy;
	int permission_system;
	string guild_name = string.Empty;
	string master_name = string.Empty;
	public RQM_DATA_guild_searchguild() {}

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

	public void setMasterName(string arg_masterName)
	{
		master_name = arg_masterName;
	}

	public bool setRequestData( ref WWWClient client)
	{
		// Empty strings and non-positive numbers count as unset here. For example, policy 0 with
		// guild_name "abc" sends only guild_name.
		if( !string.IsNullOrEmpty(guild_name) )	{
			client.AddData("guild_name", guild_name);
		}
		if( policy > 0 )	{
			client.AddData("policy", policy.ToString());
		}
		if( permission_system > 0 )	{
			client.AddData("permission_system", permission_system.ToString());
		}
		if( !string.IsNullOrEmpty(master_name) )	{
			client.AddData("master_name", master_name);
		}

		return true;
	}
}
