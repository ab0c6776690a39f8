/*
 * Sends a new guild policy; zero, which is also the unset default, or a negative policy makes
 * setRequestData log and return false.
 */
using UnityEngine;

public class RQM_DATA_guild_changeguildpolicy {
	int policy;
	public RQM_DATA_guild_changeguildpolicy() {}

	public void setPolicy(int arg_Policy)
	{
		policy = arg_Policy;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( policy <= 0 )	{
			Debug.Log("RQM_DATA_guild_createguild:invalid policy=" + policy.ToString());
			return false;
		}
		client.AddData("policy", policy.ToString());

		return true;
	}
}
