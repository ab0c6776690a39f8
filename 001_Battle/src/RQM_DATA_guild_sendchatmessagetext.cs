/*
 * Sends chat text and, when positive, the last read message id; null or empty text logs and
 * returns false before anything is added.
 */
using UnityEngine;

public class RQM_DATA_guild_sendchatmessagetext {
	int read_message_id;
	string text = string.Empty;
	public RQM_DATA_guild_sendchatmessagetext() {}

	public void setText(string arg_text)
	{
		text = arg_text;
	}
	public void setReadMessageId(int arg_readMessageId)
	{
		read_message_id = arg_readMessageId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( string.IsNullOrEmpty(text) )	{
			Debug.Log("RQM_DATA_guild_sendchatmessagetext:invalid text=" + text);
			return false;
		}
		client.AddData("text", text);
		// The unset default of 0, or any negative id, leaves read_message_id out of the request.
		if( read_message_id > 0 )	{
			client.AddData("read_message_id", read_message_id.ToString());
		}

		return true;
	}
}
