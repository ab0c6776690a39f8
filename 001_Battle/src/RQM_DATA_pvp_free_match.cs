/*
 * Sends a PvP match target and match id; the target must not be -1 and the match id must not be 0,
 * or setRequestData logs and returns false.
 */
using UnityEngine;

public class RQM_DATA_pvp_free_match {
	int match_target_id = -1;

	int match_id = 0;

	public RQM_DATA_pvp_free_match() {}

	public void setMatchTargetId(int arg_match_target_id)
	{
		this.match_target_id = arg_match_target_id;
	}
	
	public void setMatchId(int arg_match_id) {
		this.match_id = arg_match_id;
	}

	public bool setRequestData( ref WWWClient client ) {
		// A target id of 0 is accepted, since only the default -1 means unset.
		if( this.match_target_id == -1 ) {	Debug.Log("RQM_DATA_pvp_free_match:match_target_id no set");	return false; }
		if( this.match_id == 0 ) {	Debug.Log("RQM_DATA_pvp_free_match:match_id no set");	return false; }
		client.AddData("match_target_id", this.match_target_id.ToString());
		client.AddData("match_id", this.match_id.ToString());
		return true;
	}
}
