/*
 * Sends a chat stamp and, when positive, the last read message id; a stamp of zero or less logs
 * and returns false before anything is added.
 */
using UnityEngine;

public class RQM_DATA_guild_sendchatmessagestamp {
	int stamp;
	int read_message_id;
	public RQM_DATA_guild_sendchatmessagestamp() {}

	public void setStamp(int arg_Stamp)
	{
		stamp = arg_Stamp;
	}
	public void setReadMessageId(int arg_readMessageId)
	{
		read_message_id = arg_readMessageId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( stamp <= 0 )	{
			Debug.Log("RQM_DATA_guild_sendchatmessagetext:invalid text=" + stamp.ToString());
			return false;
		}
		client.AddData("stamp", stamp.ToString());
		// The unset default of 0, or any negative id, leaves read_message_id out of the request.
		if( read_message_id > 0 )	{
			client.AddData("read_message_id", read_message_id.ToString());
		}

		return true;
	}
}
