/*
 * Sends a new permission_system value; setPermissionSystem must store a positive number first,
 * since zero, which is also the unset default, or a negative value logs and returns false without
 * adding data.
 */
using UnityEngine;

public class RQM_DATA_guild_changeguildpermissionsystem {
	int permission_system;
	public RQM_DATA_guild_changeguildpermissionsystem() {}

	public void setPermissionSystem(int arg_PermissionSystem)
	{
		permission_system = arg_PermissionSystem;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( permission_system <= 0 )	{
			Debug.Log("RQM_DATA_guild_createguild:invalid permission_system=" + permission_system.ToString());
			return false;
		}
		client.AddData("permission_system", permission_system.ToString());

		return true;
	}
}
