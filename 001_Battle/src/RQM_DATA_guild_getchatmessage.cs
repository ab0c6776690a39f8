/// <summary>
/// Requests guild chat messages; read_message_id is sent only when positive, and setRequestData
/// always returns true, even with no data added.
/// </summary>
public class RQM_DATA_guild_getchatmessage {
	int read_message_id;
	public RQM_DATA_guild_getchatmessage() {}

	public void setReadMessageId(int arg_readMessageId)
	{
		read_message_id = arg_readMessageId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( read_message_id > 0 )	{
			client.AddData("read_message_id", read_message_id.ToString());
		}
		return true;
	}
}
