/*
 * Sends a birthday string; a null value, which is the default, logs and returns false, while an
 * empty string is still sent.
 */
using UnityEngine;

public class RQM_DATA_set_birthday {
	string birthday;

	public RQM_DATA_set_birthday() {}

	public void setBirthday(string arg_birthday)
	{
		birthday = arg_birthday;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( birthday == null )
		{
		  	Debug.Log("RQM_DATA_set_birthday:birthday no set");
			return false;
		}

		client.AddData("birthday", birthday);

		return true;
	}
}
