/*
 * Sends the applicant to reject; setTargetCharacterId must store a positive id, because zero,
 * which is also the unset default, or a negative id logs and returns false without adding data.
 */
using UnityEngine;

public class RQM_DATA_guild_rejectapplication {
	int target_character_id;
	public RQM_DATA_guild_rejectapplication() {}

	public void setTargetCharacterId(int arg_targetCharacterId)
	{
		target_character_id = arg_targetCharacterId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( target_character_id <= 0 )	{
			Debug.Log("RQM_DATA_guild_rejectapplication:invalid target_character_id=" + target_character_id.ToString());
			return false;
		}
		client.AddData("target_character_id", target_character_id.ToString());

		return true;
	}
}
