/// <summary>
/// Sends a log string given to the constructor; it is not checked.
/// </summary>
public class RQM_DATA_sendmulticlientlog {
	string log;
	public RQM_DATA_sendmulticlientlog(string _log)
	{
		log = _log;
	}
	
	public bool setRequestData( ref WWWClient client)
	{
		client.AddData("log", log);
		return true;
	}
}
