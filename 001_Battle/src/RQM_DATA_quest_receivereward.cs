/*
 * Sends the quest whose reward is claimed; zero, which is also the unset default, or a negative id
 * makes setRequestData log and return false.
 */
using UnityEngine;

public class RQM_DATA_quest_receivereward {
	int quest_id;
	public RQM_DATA_quest_receivereward() {}

	public void setQuestId(int arg_questId)
	{
		quest_id = arg_questId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( quest_id <= 0 )	{
			Debug.Log("RQM_DATA_quest_receivereward:invalid quest_id=" + quest_id.ToString());
			return false;
		}
		client.AddData("quest_id", quest_id.ToString());

		return true;
	}
}
