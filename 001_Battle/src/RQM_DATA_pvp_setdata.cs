/*
 * Sends PvP team constitution data as one string; a null string, which is the default, logs and
 * returns false, while an empty string is still sent.
 */
using UnityEngine;

public class RQM_DATA_pvp_setdata {
    string constitution_data = null;

    public RQM_DATA_pvp_setdata() {}
    
    public void setConstitutionData(string arg_constitution_data) {
        this.constitution_data = arg_constitution_data;
    }

    public bool setRequestData( ref WWWClient client ) {
        if( this.constitution_data == null ) {   Debug.Log("RQM_DATA_pvp_setdata:constitution_data no set");   return false;   }

        client.AddData("constitution_data", this.constitution_data);

        return true;
    }
}
