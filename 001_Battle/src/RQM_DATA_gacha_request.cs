/*
 * Builds a gacha request from a gacha id and a button id; both setters must run before
 * setRequestData, which adds nothing and returns false while either id is still -1.
 */
using UnityEngine;

public class RQM_DATA_gacha_request {
    private int gacha_id = -1;
    private int button_id = -1;

    public RQM_DATA_gacha_request() {}

    public void setGachaId(int arg_gacha_id) {
        this.gacha_id = arg_gacha_id;
    }

    public void setButtonId(int arg_button_id) {
        this.button_id = arg_button_id;
    }

    public bool setRequestData(ref WWWClient client) {
        // The checks stop at the first unset id, so with both unset only the gacha_id message is
        // logged.
        if( this.gacha_id == -1 ) {	Debug.Log("RQM_DATA_gacha_request:gacha_id no set");	return false; }
        if( this.button_id == -1 ) {	Debug.Log("RQM_DATA_gacha_request:button_id no set");	return false; }
        client.AddData("gacha_id", this.gacha_id.ToString());
        client.AddData("button_id", this.button_id.ToString());
        return true;
    }
}
