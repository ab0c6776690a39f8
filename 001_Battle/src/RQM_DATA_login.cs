/*
 * Sends a registration id for login; setRegistrationId must pass a non-null string first, because
 * the constructor's null logs and returns false.
 */
using UnityEngine;

public class RQM_DATA_login {
	string _iosUserId;

	public RQM_DATA_login() {
		_iosUserId = null;
	}

	public void setRegistrationId(string iosUserId)
	{
		_iosUserId = iosUserId;
	}

    public bool setRequestData( ref WWWClient client) {
		if( _iosUserId == null )	{
		  	Debug.Log("RQM_DATA_login:registration_id no set");
			return false;
		}

		client.AddData("registrationId", _iosUserId);

		return true;
    }
}
