/*
 * Sends the quest type whose status is updated; zero, which is also the unset default, or a
 * negative id makes setRequestData log and return false without adding data.
 */
using UnityEngine;

public class RQM_DATA_quest_updatequeststatus {
	int quest_type_id;
	public RQM_DATA_quest_updatequeststatus() {}

	public void setQuestTypeId(int arg_questTypeId)
	{
		quest_type_id = arg_questTypeId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( quest_type_id <= 0 )	{
			Debug.Log("RQM_DATA_quest_updatequeststatus:invalid quest_type_id=" + quest_type_id.ToString());
			return false;
		}
		client.AddData("quest_type_id", quest_type_id.ToString());

		return true;
	}
}
