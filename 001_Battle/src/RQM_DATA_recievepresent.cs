/// <summary>
/// Sends one present_uid; the value is never checked, so an unset uid goes out as 0.
/// </summary>
public class RQM_DATA_recievepresent {
	int present_uid;


	public RQM_DATA_recievepresent()
	{
		present_uid = 0;
    }
    
    public void setPresentUID(int _presentUID)
    {
    	present_uid = _presentUID;
    }
	
	public bool setRequestData(ref WWWClient client )
	{
		client.AddData("present_uid", present_uid.ToString());

		return true;
	}
}
