/*
 * Sends a user name; a null name, which is the default, logs and returns false, while an empty
 * string is still sent.
 */
using UnityEngine;

public class RQM_DATA_setusername {

  string user_name;

  public RQM_DATA_setusername() {}

  public void setUserName(string name)
  {
    user_name = name;
  }

  public bool setRequestData(ref WWWClient client)
  {
    if( user_name == null )
    {
        Debug.Log("RQM_DATA_setusername:user_name no set");
      return false;
    }

    client.AddData( "user_name", user_name );
  
    return true;
  }
}
